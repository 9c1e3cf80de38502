/*
 * Stops the ParticleSystem on the given GameObject on enter and finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("DORRELOR Unique")]    
    public sealed class DORRELOR_StopParticleSystem : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.FsmGameObject)]
        public FsmGameObject particle;

        /// <summary>
        /// Reset the action.
        /// </summary>
        public override void Reset()
        {
            particle = null;
        }

        /// <summary>
        /// Callback when the state is enabled.
        /// </summary>
        public override void OnEnter()
        {
            // When the variable or its value is null, the stop is skipped, but Finish still runs
            // below.
            if (particle != null && particle.Value != null)
            {
                var _particle = particle.Value.GetComponent<ParticleSystem>();
                _particle.Stop();
            }

            Finish();
        }
    }
}
