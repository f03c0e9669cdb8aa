using UnityEngine;
/// <summary>
/// BaseWeapon.cs 
/// This class handles all actions pertaining to a base weapon instance, mainly for 3D applications.
/// </summary>
public class BaseWeapon : MonoBehaviour
{
    #region FIELDS

    /// <summary>
    /// Designer set stats; subclasses read them through the read only properties below.
    /// </summary>
    [SerializeField]
    protected string _weaponName;
    [SerializeField]
    protected float _damage;
    [SerializeField]
    protected float _attackRate;
    [SerializeField]
    protected float _range;
    [SerializeField]                               //When firing, play an attack sound
    protected AudioClip _attackSound;               //THe sound player when a shot is fired.
    [SerializeField]
    protected AudioSource _audioSrc;
    #endregion

    #region PROPERTIES
    public string WeaponName
    {
        get
        {
            return _weaponName;
        }
    }
    public float Damage
    {
        get
        {
            return _damage;
        }
    }
    public float AttackRate
    {
        get
        {
            return _attackRate;
        }
    }
    public float Range
    {
        get
        {
            return _range;
        }
    }
    #endregion
    #region METHODS

    void Start()
    {
        // Routed through a virtual so subclasses extend startup by overriding OnStart and calling
        // the base.
        OnStart();
    }
    protected virtual void OnStart()
    {
        // An AudioSource set in the inspector wins; otherwise one is taken from this object, and
        // it may still be null.
        if (_audioSrc == null)
            _audioSrc = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Does nothing by default; firing weapons override it.
    /// </summary>
    public virtual void OnAttack()
    {

    }
    #endregion
}
