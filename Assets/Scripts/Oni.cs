/*
 * Hazard item that acts only when the global player is not invulnerable. If the given player is
 * neither dragonning nor spinning, it clears any running poison, plays its sound, records the
 * hazard in PointManager and starts a curse with GravMultiplier and Duration. In every
 * non-invulnerable case it then shows a poof effect, hides its mesh and marks itself inactive with
 * the current time. Move sways it around a backward-facing yaw.
 */
using System.Linq;
using UnityEngine;

namespace IxvaLia
{
    public sealed class Oni : SpecialItem
    {
        [HideInInspector]
        public float Duration = 10f;
        [HideInInspector]
        public float GravMultiplier = 2f;

        public override void ApplyEffect(Avatar player)
        {
            if (!Constants.Player.Invulnerable)
            {
                // Reset on every hit, so any value assigned to the field elsewhere is overwritten
                // before the curse starts.
                GravMultiplier = 2f;

                if (!player.Dragonning && !player.Spinning)
                {
                    if (player.PoisonDuration > 0f)
                    {
                        player.PoisonObject.active = false;
                        // stop emitting particles for any existing system
                        for (int i = 0; i < player.PoisonObject.transform.childCount; i++)
                        {
                            if (player.PoisonObject.transform.GetChild(i).gameObject.GetComponent<ParticleEmitter>() != null)
                                player.PoisonObject.transform.GetChild(i).gameObject.GetComponent<ParticleEmitter>().emit = false;
                        }
                        player.PoisonDuration = 0;
                    }
                    // play SFX
                    Constants.SFXHazardSource.PlayOneShot(Constants.SFXOni);
                    PointManager.AvoidedAllHazards = false;
                    PointManager.HazardsCollected += 1;
                    player.StartCurse(GravMultiplier, Duration);
                }

                // play effects (Billboards)
                transform.FindChild("effectCloudPoof").gameObject.active = true;

                // remove mesh renderer from Oni
                renderer.enabled = false;
                Active = false;
                timeDeactivated = Time.time;
            }
        }

        public override void Move()
        {
            // apply rotations
            transform.rotation = Quaternion.Euler(Vector3.up * (Mathf.Sin(Time.time * 8f) * 20f + 180f));
        }   
    }
}
