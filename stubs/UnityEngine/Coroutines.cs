// Stand-in for UnityEngine.Coroutine and the yield instructions (Unity engine): WaitForSeconds, WaitForEndOfFrame, WaitUntil, AsyncOperation ...
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no completed event, allowSceneActivation or
    /// priority; it becomes done only through Complete.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Operation }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Finished;
        internal Wait m_Wait;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
        internal Coroutine m_WaitFor;
        internal AsyncOperation m_WaitOp;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                switch (m_Wait)
                {
                    case Wait.NextFrame: return Time.frameCount >= m_ResumeFrame;
                    case Wait.Seconds: return Time.frameCount >= m_ResumeFrame && Time.time >= m_ResumeTime;
                    case Wait.Routine: return m_WaitFor.m_Finished;
                    case Wait.Operation: return m_WaitOp.isDone;
                    default: return false;
                }
            }
        }

        // Runs the routine until its next yield, and records what it waits for.
        internal void Step()
        {
            while (!m_Finished)
            {
                var top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_Finished) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case null:
                        WaitFrames();
                        return;
                    case WaitForSeconds w:
                        m_Wait = Wait.Seconds;
                        m_ResumeFrame = Time.frameCount + 1;
                        m_ResumeTime = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        m_Wait = Wait.EndOfFrame;
                        m_ResumeFrame = Engine.InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                        return;
                    case Coroutine c:
                        if (c.m_Finished) continue;
                        m_Wait = Wait.Routine;
                        m_WaitFor = c;
                        (c.m_Waiters ??= new List<Coroutine>()).Add(this);
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        m_Wait = Wait.Operation;
                        m_WaitOp = op;
                        return;
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    default:
                        WaitFrames();
                        return;
                }
            }
        }

        void WaitFrames()
        {
            m_Wait = Wait.NextFrame;
            m_ResumeFrame = Time.frameCount + 1;
        }

        internal void Stop()
        {
            Finish();
        }

        void Finish()
        {
            if (m_Finished) return;
            m_Finished = true;
            Engine.RemoveCoroutine(this);
            var waiters = m_Waiters;
            m_Waiters = null;
            if (waiters == null) return;
            foreach (var w in waiters)
                if (!w.m_Finished && w.m_Wait == Wait.Routine && w.m_WaitFor == this) w.Step();
        }
    }
}
