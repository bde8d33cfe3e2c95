/*
 * Holds the settings for lifting and carrying objects: a left and a right hand pivot transform, a
 * range and a height offset. Each value is serialized for the Inspector and exposed through a
 * read-write property.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


namespace UnrealTPS
{
    ///<summary>
    ///Allows the user to lift object and carry them to different location.
    ///user script : Grab Object
    ///</summary>
    public class GrabObject : MonoBehaviour
    {
        /// <summary>
        /// Pivot transforms for each hand; these are plain references that can be reassigned at
        /// runtime through the properties.
        /// </summary>
        [SerializeField]
        private Transform leftHandPivot;

        [SerializeField]
        private Transform rightHandPivot;

        /// <summary>
        /// The attribute applies to both fields declared on this line, so both range and
        /// heightOffset are serialized.
        /// </summary>
        [SerializeField]
        private float range, heightOffset;

        public Transform LeftHandPivot
        {
            get
            {
                return leftHandPivot;
            }

            set
            {
                leftHandPivot = value;
            }
        }

        public Transform RightHandPivot
        {
            get
            {
                return rightHandPivot;
            }

            set
            {
                rightHandPivot = value;
            }
        }

        public float Range
        {
            get
            {
                return range;
            }

            set
            {
                range = value;
            }
        }

        public float HeightOffset
        {
            get
            {
                return heightOffset;
            }

            set
            {
                heightOffset = value;
            }
        }
    }
}
