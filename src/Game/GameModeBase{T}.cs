using Dorrimex.UI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// GameLogicbase的范型版 
    /// 方便Instance操作
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class GameModeBase<T> : GameModeBase where T : GameModeBase<T>
    {
        /// <summary>
        /// 静态实例
        /// </summary>
        private static T _instance;

        protected GameModeBase() { }

        /// <summary>
        /// 静态实例属性
        /// </summary>
        public static T Ins
        {
            get { return _instance; }
        }

        /// <summary>
        /// 防止基类实现  非唯一实例
        /// </summary>
        public override void Awake()
        {
            // base.Awake runs first so GameModeBase.Ins and the typed Ins both point at this
            // component.
            base.Awake();

            // 将自身赋予静态实例
            _instance = this as T;
        }

        /// <summary>
        ///  当单前实例销毁时  静态实例也置为空
        /// </summary>
        public virtual void OnDestroy()
        {
            // Only the typed reference is cleared; GameModeBase.Ins is not touched here.
            _instance = null;
        }
    }
}
