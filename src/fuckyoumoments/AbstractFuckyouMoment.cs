/*
 * Base for the moments PeriodicFuckyouMomentManager switches on and off. Activate marks the state
 * Active and subscribes to CycleMaster.CycleStarted; Stop marks it Inactive and unsubscribes, so
 * an active moment stops itself when a new cycle begins. Subclasses provide Type, Awake, Start and
 * Update, and call base in their Activate and Stop.
 */
namespace fuckyoumoments
{
    using UnityEngine;

    public abstract class AbstractFuckyouMoment : MonoBehaviour, IFuckyouMoment
    {
        protected State state = State.Inactive;

        public State State
        {
            get
            {
                return this.state;
            }
        }

        public abstract FuckyouType Type
        {
            get;
        }

        public virtual void Activate()
        {
            this.state = State.Active;

            CycleMaster.CycleStarted += this.OnCycleStarted;
        }

        public virtual void Stop()
        {
            this.state = State.Inactive;

            CycleMaster.CycleStarted -= this.OnCycleStarted;
        }

        private void OnCycleStarted(int nextCycle)
        {
            this.Stop();
        }

        public abstract void Awake();

        public abstract void Start();

        public abstract void Update();
    }
}
