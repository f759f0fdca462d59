/*
 * Routes battle events to receivers through a deferred queue. RegistReceiver, UnRegistReceiver and
 * postEvent only enqueue Operation objects, and Update runs them in queue order. Changes to the
 * receiver set therefore wait for Update, so fireEvent's loop never sees the set change under it.
 * sendEvent skips the queue and fires at once to the receivers registered at that moment.
 */
using System.Collections.Generic;
using System;
namespace BattleHost
{
    class PostEvent : Operation
    {
        private BattleEvent evt;
        public PostEvent(BattleEvent evt)
        {
            this.evt = evt;
        }

        public void Do()
        {
            Singleton<BattleEventSystem>.me.fireEvent(evt);
        }
    }
    class RegistReceiver : Operation
    {
        private EventReceiver receiver;
        public RegistReceiver(EventReceiver receiver)
        {
            this.receiver = receiver;
        }
        public void Do()
        {
            Singleton<BattleEventSystem>.me.receivers.Add(receiver);
        }
    }
    class UnrgistReceiver : Operation
    {
        private EventReceiver receiver;
        public UnrgistReceiver(EventReceiver receiver)
        {
            this.receiver = receiver;
        }
        public void Do()
        {
            if (Singleton<BattleEventSystem>.me.receivers.Contains(receiver))
                Singleton<BattleEventSystem>.me.receivers.Remove(receiver);
        }
    }
    class BattleEventSystem : Singleton<BattleEventSystem>
    {
        private Queue<Operation> operQueue = new Queue<Operation>();
        public Queue<BattleEvent> evtQueue = new Queue<BattleEvent>();
        /// <summary>
        /// A set, so registering the same receiver twice keeps a single entry; delivery order
        /// across receivers is not defined.
        /// </summary>
        public HashSet<EventReceiver> receivers = new HashSet<EventReceiver>();
        public void Reset()
        {
            this.operQueue = new Queue<Operation>();
            this.evtQueue = new Queue<BattleEvent>();
            this.receivers = new HashSet<EventReceiver>();
        }
        public void RegistReceiver(EventReceiver receiver)
        {
            this.operQueue.Enqueue(new RegistReceiver(receiver));
        }
        public void UnRegistReceiver(EventReceiver receiver)
        {
            // A null receiver is ignored rather than queued.
            if (receiver != null)
                this.operQueue.Enqueue(new UnrgistReceiver(receiver));
        }
        public void fireEvent(BattleEvent evt)
        {
            foreach (EventReceiver eventReceiver in receivers)
            {
                if (eventReceiver != null)
                    eventReceiver.onEvent(evt);
            }
        }
        public void Update()
        {
            // Count is checked on every pass, so operations that receivers queue while this loop
            // runs are done in the same call.
            while (operQueue.Count != 0)
            {
                Operation oper = operQueue.Dequeue();
                oper.Do();
            }
        }
        public void postEvent(BattleEvent evt)
        {
            operQueue.Enqueue(new PostEvent(evt));
        }
        public void sendEvent(BattleEvent evt)
        {
            var postEvt=new PostEvent(evt);
            postEvt.Do();
        }
    }
}
