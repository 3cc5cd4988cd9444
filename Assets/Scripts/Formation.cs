/*
 * Destroys its own game object once the player climbs above it by more than its Height plus the
 * player's DeathRange, checked every physics step.
 */
using UnityEngine;

namespace IxvaLia
{
    public sealed class Formation : MonoBehaviour
    {
        public int Difficulty;
        public float Height;
        public float Launch;

        private float distanceToDestroy;
        private Avatar player;

        private void Start()
        {
            player = Constants.Player;

            // Computed once in Start, so later changes to Height or DeathRange are ignored.
            distanceToDestroy = Height + player.DeathRange;
        }

        private void FixedUpdate()
        {
            if (player.transform.position.y > transform.position.y + distanceToDestroy)
                Destroy(gameObject);
        }
    }
}
