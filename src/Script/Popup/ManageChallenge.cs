/*
 * Holds the challenge kinds and the callback types for a finished or failed challenge; the class
 * keeps no state and runs no logic.
 */
namespace Script.Popup
{
    public class ManageChallenge
    {
        /// <summary>
        /// The challenge kinds, as MyFirebase names them.
        /// </summary>
        public enum TypeChallenges
        {
            HIGHT_SCORE,
            PERFECTS_CLEAN,
            PERFECTS_CHAIN,
            CRAZY_HOOP,
            SMASH_DUNK,
            HANGING_BALL,
            BEHIND_HOOP
        }

        public delegate void OnCompletedChallege();

        public delegate void OnFailedChallege();
    }
}
