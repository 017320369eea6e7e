namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// Drives a player's animation states: the one playing, its parameter, and whether a skill is
    /// being cast.
    /// </summary>
    public class AnimationController
    {
        public DarkAnimationState State { get; private set; }

        public int Param { get; private set; }

        public PlayerState PlayerState
        {
            get { return State == DarkAnimationState.Skill ? PlayerState.CastSkill : 0; }
        }

        public void SetState(DarkAnimationState state, int param)
        {
            State = state;
            Param = param;
        }

        /// <summary>
        /// A skill that has ended gives way to the basic attack.
        /// </summary>
        public void ResetSkill()
        {
            if (State == DarkAnimationState.Skill)
            {
                SetState(DarkAnimationState.Attack, 0);
            }
        }
    }
}
