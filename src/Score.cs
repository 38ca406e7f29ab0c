/*
 * Shows a float such as 12.34 on four digit objects plus a dot and a multiplication sign. ScoreUI
 * pads the number to the five-character form dd.dd and sends each digit to a Count component, and
 * ScoreReset blanks them all. Start must run first to fetch the Count components.
 */
using UnityEngine;

public class Score : MonoBehaviour { 

    public GameObject[] count;
    public GameObject dot;
    public GameObject multipication;

    private Count[] _countClass;

    /// <summary>
    /// Number of digit slots; Start reads exactly this many entries from count, so count needs at
    /// least four.
    /// </summary>
    private int _maxCount = 4;

    void Start()
    {
        _countClass = new Count[_maxCount];
        for (int i = 0; i < _maxCount; i++)
        {
            _countClass[i] = count[i].GetComponent<Count>();
        }
    }

    public void ScoreUI(float number)
    {
        // Seven significant digits, as Unity's runtime printed a float: 1.3000001f reads "1.3".
        string _score = number.ToString("G7");
        int _count = number.ToString("G7").Length;
        // Padding cases: 2 becomes 02.00, 1.5 becomes 01.50, 1.25 becomes 01.25 and 12.5 becomes
        // 12.50, so each ends as five characters with the dot at index 2.
        if (_count == 1)
        {
            _score = "0" + _score;
            _score += ".00";
            _count += 4;
        }
        else if (_count == 3)
        {
            _score = "0" + _score;
            _score += "0";
            _count += 2;
        }
        else if (_count == 4 && number < 10)
        {
            _score = "0" + _score;
            _count += 1;
        }
        else if (_count == 4 && number >= 10)
        {
            _score += "0";
            _count += 1;
        }
        int[] resultNumber = new int[_count];
        int _index = 0;
        // Walks the string from its last character; slot 0 gets the hundredths digit and slot 3
        // the tens digit.
        for (int i = 0; i < _count; i++)
        {
            // The third character from the right is the dot, so it is skipped, and from then on
            // _index shifts the remaining digits down one slot.
            if (i == 2)
            {
                _index = 1;
            }
            else
            {
                resultNumber[i-_index] = int.Parse(_score.Substring(_count - 1 - i, 1));
                _countClass[i-_index].NumberUI(resultNumber[i - _index]);
            }
        }
        dot.SetActive(true);
        multipication.SetActive(true);
    }
    public void ScoreReset()
    {
        for (int i = 0; i < _maxCount; i++)
        {
            _countClass[i].NumberReset();
        }
        dot.SetActive(false);
        multipication.SetActive(false);
    }
}
