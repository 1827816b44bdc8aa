using UnityEngine;

namespace Dorrimex.UI
{
    /// <summary>
    /// A screen or dialog: Show puts it on the main layer, Back takes it off the layer that shows
    /// it, and Enable and OnUISpawn run each time it is shown.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public string UIName
        {
            get { return GetType().Name; }
        }

        public virtual void Awake()
        {
        }

        public virtual void Show()
        {
            UIController.Ins.Show(this);
        }

        public virtual void Back()
        {
            UIController.Ins.Close(this);
        }

        public virtual void Enable()
        {
        }

        public virtual void OnUISpawn()
        {
        }
    }

    public abstract class UIBehaviour<T> : UIBehaviour where T : UIBehaviour<T>
    {
        private static T _ins;

        /// <summary>
        /// The awakened instance, else the scene's one, inactive ones too.
        /// </summary>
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

        public override void Awake()
        {
            _ins = (T)this;
        }
    }
}
