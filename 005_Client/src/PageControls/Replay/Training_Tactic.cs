/*
 * Declares a struct describing a timed wait between animation states, and an enum of training
 * session pages numbered 1 to 5 with 0 as undefined.
 */
using System.Collections.Generic;
using System.Windows;
using Client.SpriteAnimation;
using Client.PageControls.Replay;
using LocalizationLib;

namespace Client.PageControls.Replay
{
    public struct SpecialWaitStateInfos
    {
        public float Duration;
        /// <summary>
        /// A list reference, so copies of the struct share the same list.
        /// </summary>
        public List<Client.SpriteAnimation.Anim.State> WaitIfNextStateIs;
        public Client.SpriteAnimation.Anim.State NextState;
        public float lastStart;
    }
}

namespace Client
{
    public enum TrainingSession
    {
        TRAINING_SESSION_UNDEFINED = 0, PAGE_TRAINING_WORKSHOP = 1, PAGE_TRAINING_PHYSICAL = 2, PAGE_TRAINING_VIDEO = 3, PAGE_TRAINING_SCRIMMAGE = 4, PAGE_TRAINING_MEETING = 5,
    }
}
