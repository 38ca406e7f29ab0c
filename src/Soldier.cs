/*
 * Moves a soldier object. Once its world x drops below a random release point, it flies along its
 * up vector and bounces off walls by mirroring its rotation. On hitting a MonsterN object, or when
 * the game ends, it stops and falls under gravity. SoldierReset puts it back at its starting pose.
 */
using UnityEngine;

public class Soldier : MonoBehaviour {

    public AudioClip _cannonClip;

    private float _speed = 5.0f;
    private float _releasePoint;
    private Animator _animator;
    private bool _soldierShoot;
    private bool _soldierPoint;

    void OnEnable()
    {
        // Random.Range with floats includes both ends, so the release point lies from 0 to 1.6;
        // SoldierReset sets it to 0 until the next enable.
        _releasePoint = Random.Range(0.0f, 1.6f);
        _animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (GameManager.Instance().state == GAMESTATE.SKILL)
        {
            return;
        }
        // This runs every frame during END, so the fall gravity is drawn again each frame.
        if (GameManager.Instance().state == GAMESTATE.END)
        {
            SoldierDrop();
            _soldierShoot = false;
        }
        if (this.transform.localPosition.y < 0.0f)
        {
            _animator.SetBool("SoldierDrop", false);
        }
        // _soldierPoint makes the launch and the _cannonClip sound happen once per reset.
        if (this.transform.position.x < _releasePoint && !_soldierPoint)
        {
            _soldierShoot = true;
            _soldierPoint = true;
            AudioManager.Instance().PlaySFX(_cannonClip);
        }
        if (_soldierShoot)
        {
            float move = _speed * Time.deltaTime;
            this.transform.Translate(this.transform.up * move, Space.World);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (GameManager.Instance().state == GAMESTATE.END)
        {
            return;
        }
        if (other.CompareTag("WallHorizontal"))
        {
            // Mirrors the heading across a horizontal wall: 30 degrees becomes 150, which flips
            // the vertical part of the up vector.
            Vector3 soldierEulerAngle = this.transform.eulerAngles;
            soldierEulerAngle.z = 180 - soldierEulerAngle.z;
            this.transform.eulerAngles = soldierEulerAngle;
        }
        else if (other.CompareTag("WallVertical"))
        {
            // Mirrors the heading across a vertical wall: 30 degrees becomes 330, which flips the
            // horizontal part.
            Vector3 soldierEulerAngle = this.transform.eulerAngles;
            soldierEulerAngle.z = 360 - soldierEulerAngle.z;
            this.transform.eulerAngles = soldierEulerAngle;
        }
        else if (other.CompareTag("MonsterN"))
        {
            Monster monster = other.GetComponent<Monster>();
            monster.HealthPointProcess();
            _soldierShoot = false;
            SoldierDrop();
        }
    }

    /// <summary>
    /// Disabling the collider stops further hits, and a gravity scale from 0.7 to 1.2 makes each
    /// soldier fall at its own speed.
    /// </summary>
    private void SoldierDrop()
    {
        this.transform.eulerAngles = Vector3.zero;
        this.collider2D.enabled = false;
        _animator.SetBool("SoldierDrop", true);
        float _dropGravity = Random.Range(0.7f, 1.2f);
        this.rigidbody2D.gravityScale = _dropGravity;
    }

    public void SoldierReset()
    {
        this.transform.localPosition = new Vector3(-0.05f, 0.5f, 0);
        this.transform.localEulerAngles = new Vector3(0, 0, 0);
        this.collider2D.enabled = false;
        this.rigidbody2D.gravityScale = 0.0f;
        this._releasePoint = 0.0f;
        this._soldierShoot = false;
        this._soldierPoint = false;
    }
}
