/*
 * First-person controller that, on touching a collider with an AguaMeshCollider while Buoyancy is
 * disabled, tells it to ignore this character's CharacterController. If the Buoyancy field is
 * unassigned, it adds a disabled one, and the controller reference is fetched when first needed.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

[RequireComponent(typeof(Buoyancy))]
public class FirstPersonControllerPTW : FirstPersonController
{
    public Buoyancy Buoyancy;
    public CharacterController CC;

    public override void OnControllerColliderHit(ControllerColliderHit hit)
    {
        base.OnControllerColliderHit(hit);
        // The added component starts disabled, so this hit still goes on to the water check below.
        if (Buoyancy == null)
        {
            Buoyancy = gameObject.AddComponent<Buoyancy>();
            Buoyancy.enabled = false;
        }

        if (!Buoyancy.enabled)
        {
            var A = hit.collider.gameObject.GetComponent<AguaMeshCollider>();
            if (A)
            {
                if (CC == null)
                {
                    CC = GetComponent<CharacterController>();
                }
                A.IgnorarCollision(CC);
            }
        }
    }
}
