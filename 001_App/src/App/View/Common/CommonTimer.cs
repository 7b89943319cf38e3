/*
 * Overrides TimerBase so that timer updates do nothing and finishing calls loopAction when one is
 * set.
 */
using App.Util;
namespace App.View.Common
{
    /// <summary>
    /// Common timer.
    /// 
    /// 基本的なタイマー機能は踏襲して、用途に応じて処理を分けたほうが良さに気づいた
    /// TimerBaseはほぼUpdateでやっているから、LostFocusとか使わない時の方が多いのでダメ？という理由で作った
    /// 
    /// （空白の12時間調査でめんどくさい事になったので）
    /// のでUpdate動かすのはやめた
    /// </summary>
    public class CommonTimer : TimerBase
    {
        /// <summary>
        /// If this is left null, finishing has no effect.
        /// </summary>
        public System.Action loopAction;

        protected override void UpdateTimer (Timer timer)
        {

        }

        protected override void FinishTimer ()
        {
            if (loopAction != null) {
                loopAction();
            }
        }
    }
}
