using UnityEngine;

/// <summary>
/// One instance per type: Ins is the awakened instance, else the scene's one, inactive ones too.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _ins;

    public static T Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = FindObjectOfType<T>(true);
            }
            return _ins;
        }
    }

    protected virtual void Awake()
    {
        _ins = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (_ins == this)
        {
            _ins = null;
        }
    }
}
