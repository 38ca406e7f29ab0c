/*
 * Shows an energy gain: EnergyUI sends each decimal digit of a number to one of three Count
 * displays, reveals the energy and plus objects and plays Energy_Effect, and EnergyReset clears
 * all three digits and hides both objects again.
 */
using UnityEngine;

public class Energy : MonoBehaviour
{
    public GameObject[] count;
    public GameObject energy, plus;

    private Count[] _countClass;
    private Animation _animation;

    private int _maxCount = 3;

    void Start()
    {
        _countClass = new Count[_maxCount];
        for (int i = 0; i < _maxCount; i++)
        {
            _countClass[i] = count[i].GetComponent<Count>();
        }
        _animation = gameObject.GetComponent<Animation>();
    }
    
    public void EnergyUI(float number)
    {
        string strNumber = number.ToString();
        int strCountNumber = number.ToString().Length;
        int[] digits = new int[strCountNumber];

        for (int i = 0; i < strCountNumber; i++)
        {
            // Digits are read from the right, so count[0] holds the ones digit: for 25, i=0 gives
            // 5 and i=1 gives 2. Only a whole, non-negative number of up to three digits fits.
            digits[i] = int.Parse(strNumber.Substring((strCountNumber - 1) - i, 1));
            _countClass[i].NumberUI(digits[i]);
        }

        energy.SetActive(true);
        plus.SetActive(true);

        _animation.Play("Energy_Effect");
    }

    public void EnergyReset()
    {
        for (int i = 0; i < _maxCount; i++ )
        {
            _countClass[i].NumberReset();
        }
        energy.SetActive(false);
        plus.SetActive(false);
    }
}
