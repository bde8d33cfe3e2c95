// Stand-in for RayFire (namespace RayFire): RayfireRigid, the demolishable-object component, with its
// setting groups (physics, activation, damage, demolition, fading, reset, limitations) and the
// demolition event. Plain: nothing breaks into fragments; ApplyDamage adds up damage and reports
// (and raises the event) when it reaches maxDamage. Written from the scripts' calls.
using System;
using UnityEngine;

namespace RayFire
{
    public enum SimType
    {
        Dynamic,
        Sleeping,
        Inactive,
        Kinematic,
        Static,
    }

    public enum DemolitionType
    {
        None,
        Runtime,
    }

    public enum FadeType
    {
        None,
        SimExclude,
        FallDown,
        ScaleDown,
        Destroy,
    }

    public enum CachingType
    {
        Disable,
        ByFrames,
    }

    public class RFPhysic
    {
        public bool exclude;
        public Rigidbody rigidBody;
        public MeshCollider meshCollider;
    }

    public class RFActivation
    {
        public bool byImpact;

        public void Reset()
        {
        }
    }

    public class RFDemolitionEvent
    {
        public event Action<RayfireRigid> LocalEvent;

        internal void Raise(RayfireRigid rigid)
        {
            LocalEvent?.Invoke(rigid);
        }
    }

    public class RFDamage
    {
        public bool enable;
        public float maxDamage = 100f;
        internal float currentDamage;
    }

    public class RFRuntimeCaching
    {
        public CachingType type;
        public int frames = 3;
    }

    public class RFDemolitionMesh
    {
        public int amount = 15;
        public float contactBias;
        public RFRuntimeCaching runtimeCaching = new RFRuntimeCaching();
    }

    public class RFLimitations
    {
        public int depth = 1;
        public float time = 0.2f;
    }

    public class RFFade
    {
        public enum RFFadeLifeType
        {
            ByLifeTime,
            BySimulationAndLifeTime,
        }

        public FadeType fadeType;
        public RFFadeLifeType lifeType;
        public float lifeTime = 7f;
        public float fadeTime = 5f;
    }

    public class RFReset
    {
        public enum PostDemolitionType
        {
            DestroyWithDelay,
            DeactivateToReset,
        }

        public enum FragmentsResetType
        {
            Destroy,
            Reuse,
            Preserve,
        }

        public PostDemolitionType action;
        public FragmentsResetType fragments;
    }

    public class RayfireRigid : MonoBehaviour
    {
        public bool initialized;
        public SimType simulationType;
        public DemolitionType demolitionType;
        public RFPhysic physics = new RFPhysic();
        public RFActivation activation = new RFActivation();
        public RFDemolitionEvent demolitionEvent = new RFDemolitionEvent();
        public RFDamage damage = new RFDamage();
        public RFDemolitionMesh meshDemolition = new RFDemolitionMesh();
        public RFLimitations limitations = new RFLimitations();
        public RFFade fading = new RFFade();
        public RFReset reset = new RFReset();
        public MeshRenderer meshRenderer;
        public Transform transForm;

        public void Initialize()
        {
            transForm = transform;
            if (meshRenderer == null) meshRenderer = GetComponent<MeshRenderer>();
            // the rigid's own body: made on its object when it has none (MeshDeformer.InitRayFirePosition 001:1114-1116 then
            // takes GetComponent<Rigidbody>(), CrearPhysics 001:1468 the same one; ExitPlayMode 001:606 makes it kinematic)
            if (physics.rigidBody == null) physics.rigidBody = GetComponent<Rigidbody>() ?? gameObject.AddComponent<Rigidbody>();
            if (physics.meshCollider == null) physics.meshCollider = GetComponent<MeshCollider>();
            initialized = true;
        }

        /// <summary>Adds damage (when damage is enabled); true when it reaches maxDamage and the object is demolished.</summary>
        public bool ApplyDamage(float amount, Vector3 position, float radius)
        {
            if (!damage.enable) return false;
            damage.currentDamage += amount;
            if (damage.currentDamage < damage.maxDamage) return false;
            Demolish();
            return true;
        }

        public void Activate()
        {
            if (simulationType == SimType.Inactive || simulationType == SimType.Kinematic) simulationType = SimType.Dynamic;
            if (physics.rigidBody != null) physics.rigidBody.isKinematic = false;
        }

        /// <summary>Raises the demolition event; no fragments are made here.</summary>
        public void Demolish()
        {
            demolitionEvent.Raise(this);
        }

        public void ResetRigid()
        {
            damage.currentDamage = 0f;
        }
    }
}
