/*
 * Supplies Unity coroutine yield instructions that poll a DOTween tween: Unity reads keepWaiting
 * each frame and resumes the coroutine once it is false. Each class stores the tween passed to its
 * constructor in a readonly field and only reads it afterwards. Every keepWaiting begins with
 * t.active, so a killed tween releases the waiting coroutine whatever its other condition.
 */
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>修正CustomYieldInstruction相关功能</summary>
    public static class DOTweenCYInstruction
    {
        /// <summary>等待Tween完成</summary>
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;
            public override bool keepWaiting
            {
                // Waits until the tween reports completion or is killed.
                get { return t.active && !t.IsComplete(); }
            }

            public WaitForCompletion(Tween tween)
            {
                this.t = tween;
            }
        }

        /// <summary>等待Tween rewind</summary>
        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;
            public override bool keepWaiting
            {
                // Stops waiting once the tween has played and its position is 0 or less. For
                // example, position 0.4 with 1 completed loop gives 0.4 × 2 = 0.8 > 0, so it keeps
                // waiting.
                get
                {
                    //没激活
                    //二种情况是已经循环播放:FIX 0 的处理，弥补可以进入循环的情况。
                    return t.active && (!t.playedOnce || (t.position * (t.CompletedLoops() + 1) > 0) );
                }
            }

            public WaitForRewind(Tween tween)
            {
                this.t = tween;
            }
        }

        /// <summary>等待Tween被Kill</summary>
        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;

            public override bool keepWaiting
            {
                get { return t.active; }
            }

            public WaitForKill(Tween tween)
            {
                this.t = tween;
            }
        }

        /// <summary>等待Tween达到指定的循环周期</summary>
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;

            public override bool keepWaiting
            {
                // With elapsedLoops 3 the coroutine resumes once CompletedLoops reaches 3. An
                // elapsedLoops of 0 resumes at once, since 0 < 0 is false.
                get { return t.active && t.CompletedLoops() < elapsedLoops; }
            }

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                this.t = tween;
                this.elapsedLoops = elapsedLoops;
            }
        }

        /// <summary>等待Tween达到指定时间点（包括循环次数）</summary>
        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;

            public override bool keepWaiting
            {
                // Compares the target with position + completed loops × one loop's duration. For
                // example, position 0.5 after 2 completed loops of 1 s gives 2.5.
                get { return t.active && t.position + t.CompletedLoops() * t.Duration(false) < position; }
            }

            public WaitForPosition(Tween tween, float position)
            {
                this.t = tween;
                this.position = position;
            }
        }

        /// <summary>等待Tween开始</summary>
        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;
            public override bool keepWaiting
            {
                // playedOnce turns true after the tween first plays, so this resumes on that first
                // play or on kill.
                get { return t.active && !t.playedOnce; }
            }

            public WaitForStart(Tween tween)
            {
                this.t = tween;
            }
        }
    }
}
