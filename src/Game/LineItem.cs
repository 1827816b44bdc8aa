/*
 * A colored line segment drawn between linked cells, with show and hide tween groups picked out of
 * its children by tag. The play methods restart a group from its start state after an optional
 * delay, ResetAnima undoes the hide, and SetColor takes its color from the shared palette.
 */
using Dorrimex.Extension;
using Dorrimex.UI.Tween;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 连线,节点连接时绘制的连线单个图形
    /// </summary>
    public class LineItem : MonoBehaviour
    {
        public Image Line;
        [NonSerialized]
        public List<TweenBase> ShowAnima;
        [NonSerialized]
        public List<TweenBase> HideAnima;
        /// <summary>
        /// 颜色索引
        /// </summary>
        public int ColorIndex { get; set; }
        /// <summary>
        /// 实例化的Gameobject
        /// </summary>
        public GameObject Instance { get; set; }
        /// <summary>
        /// 获取tween控件
        /// </summary>
        public void Awake()
        {
            // Tweens are gathered only once here, so the play and reset methods need Awake to have
            // run and ignore tweens added to the children later.
            ShowAnima = GetComponentsInChildren<TweenBase>().Find(tween => tween.Tag == "Show");
            HideAnima = GetComponentsInChildren<TweenBase>().Find(tween => tween.Tag == "Hide");
        }
        /// <summary>
        /// 播放显示动画
        /// </summary>
        /// <param name="delayTime"></param>
        public void PlayShowAnima(float delayTime = 0)
        {
            for (int i = 0; i < ShowAnima.Count; i++)
            {
                var t = ShowAnima[i];
                // Each tween is reset to its start before restarting, so a replay does not begin
                // partway through.
                t.SetStart();
                t.StartDelay = delayTime;
                t.Restart();
            }
        }
        /// <summary>
        /// 播放隐藏动画
        /// </summary>
        /// <param name="delayTime"></param>
        public void PlayHideAnima(float delayTime = 0)
        {
            for (int i = 0; i < HideAnima.Count; i++)
            {
                var t = HideAnima[i];
                t.SetStart();
                t.StartDelay = delayTime;
                t.Restart();
            }
        }
        /// <summary>
        /// 重置动画，显示线条状态
        /// </summary>
        public void ResetAnima()
        {
            for (int i = 0; i < HideAnima.Count; i++)
            {
                var t = HideAnima[i];
                // Stopping the hide tweens and returning them to their start state brings the line
                // back to its visible look.
                t.Stop();
                t.SetStart();
            }
        }
        /// <summary>
        /// 设置线条颜色
        /// </summary>
        /// <param name="colorIndex">颜色索引</param>
        public void SetColor(int colorIndex)
        {
            ColorIndex = colorIndex;
            // ColorIndex must be a valid index into GameData.Ins.Colors.
            Line.color = GameData.Ins.Colors[ColorIndex];
        }

    }
}
