/*
 * Runs queued state objects and uses each one's Execute result to decide whether it stays.
 * ActiveStateDelegate turns a bool callback into a state. ActiveStateQueue runs every queued state
 * once per Update and keeps the ones that return true. ActiveStateSingle runs only the head state,
 * at most about once per 0.1 seconds, and removes it once it returns false. Both containers pass
 * themselves to Execute, so a state can enqueue follow-up states into the container that is
 * running it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace InHouse.Framework.ActiveState
{
    // 상태 해결 대리자 클래스
    public class ActiveStateDelegate : IActiveState
    {
        /// <summary>
        /// Receives the container running the state; returning true keeps the state alive, and
        /// false ends it.
        /// </summary>
        public delegate bool Callback(IActiveStateContainer asc);
        private Callback callback
        {
            get;
            set;
        }

        /// <summary>
        /// The callback is stored as given and invoked directly by Execute, so a null callback
        /// fails only when the state runs.
        /// </summary>
        public ActiveStateDelegate(Callback cb)
        {
            callback = cb;
        }

        #region ACTIVE_STATE IMPLEMENT
        /// <summary>
        /// 상태를 실행하고, 반환값이 false이면 더 이상 실행을 하지 않는다.
        /// </summary>
        public bool Execute(IActiveStateContainer asc)
        {
            return callback(asc);
        }
        #endregion
    }

    // 액티브 상태 큐 클래스
    public class ActiveStateQueue : IActiveStateContainer
    {
        private Queue<IActiveState> m_asQueue = new Queue<IActiveState>();

        public ActiveStateQueue()
        {

        }

        /// <summary>
        /// 현재 상태들을 갱신한다.
        /// </summary>
        public void Update()
        {
            IActiveState ias = null;
            // Only the states present when Update starts are run: a state enqueued during Execute
            // lands behind this count and waits for the next Update. With states A, B, C where B
            // returns false, the queue ends as A, C in the same order.
            for (int i = Count; i > 0; --i)
            {
                ias = Dequeue();
                // Null entries are dropped instead of being re-enqueued.
                if (ias != null && ias.Execute(this))
                {
                    Enqueue(ias);
                }
            }
        }

        #region ACTIVE_STATE_CONTAINER IMPLEMENT
        public int Count
        {
            get
            {
                return m_asQueue.Count;
            }
        }

        public void Enqueue(IActiveState ias)
        {
            m_asQueue.Enqueue(ias);
        }

        /// <summary>
        /// Returns null on an empty queue instead of throwing.
        /// </summary>
        public IActiveState Dequeue()
        {
            if (Count > 0)
            {
                return m_asQueue.Dequeue();
            }
            else
            {
                return null;
            }
        }

        public void Clear()
        {
            m_asQueue.Clear();
        }
        #endregion
    }

    // 단일 연결리스트 형태의 액티브 상태 클래스
    public class ActiveStateSingle : IActiveStateContainer
    {
        private float nextUpdate;
        /// <summary>
        /// Seconds between runs of the head state.
        /// </summary>
        private float updateInterval = 0.1f;

        private LinkedList<IActiveState> m_aActiveState = new LinkedList<IActiveState>();

        public ActiveStateSingle()
        {
            // Schedules the first run at a random point within one interval, so containers created
            // in the same frame do not all run on the same frame.
            nextUpdate = Time.time + UnityEngine.Random.Range(0f, updateInterval);
        }

        public void Update()
        {
            if (Time.time < nextUpdate)
            {
                return;
            }
            else
            {
                // Schedules the next run one interval ahead with a small random jitter, so
                // instances keep drifting apart instead of lining up again.
                nextUpdate = Time.time + updateInterval + UnityEngine.Random.Range(0.01f, -0.01f);
            }

            // Only the head state runs; later states wait until every state ahead of them has
            // returned false and been removed.
            if (m_aActiveState.Count > 0)
            {
                if (!m_aActiveState.First.Value.Execute(this))
                {
                    m_aActiveState.RemoveFirst();
                }
            }
        }
        #region ACTIVE_STATE_CONTAINER IMPLEMENT
        public int Count
        {
            get
            {
                return m_aActiveState.Count;
            }
        }

        public void Enqueue(IActiveState ias)
        {
            m_aActiveState.AddLast(ias);
        }

        /// <summary>
        /// Requires Count &gt; 0: on an empty list First is null and reading its Value throws.
        /// </summary>
        public IActiveState Dequeue()
        {
            IActiveState ias = m_aActiveState.First.Value;
            m_aActiveState.RemoveFirst();
            return ias;
        }

        /// <summary>
        /// Peeks at the state that Update will run next, or returns null when the list is empty.
        /// </summary>
        public IActiveState Current
        {
            get
            {
                if (m_aActiveState.Count == 0)
                {
                    return null;
                }
                else
                {
                    return m_aActiveState.First.Value;
                }
            }
        }
        #endregion
    }

}
