/*
 * Holds Inspector-editable tuning values for hybrid lag compensation as a ScriptableObject asset.
 * The values are an on/off flag, ping and network-object-count thresholds, and paired minimum and
 * maximum limits for sync intervals, sensitivities and player control send intervals. Each public
 * property reads and writes one serialized private field directly, with no clamping or
 * cross-checking, so consumers receive exactly what the asset stores. The field initializers only
 * supply values for a newly created asset; after that, the serialized values saved in the asset
 * take precedence.
 */
using UnityEngine;

namespace Evlemex.OpenCoop.HybridLagCompensation
{
    /// <summary>
    /// One asset instance is shared by every reference to it, so a setter called at runtime changes
    /// what every other reader sees; in the editor, such play-mode changes remain on the asset
    /// afterwards.
    /// </summary>
    public class HybridLagCompensationSystemConfiguration : ScriptableObject
    {
        /// <summary>
        /// Defaults to true; nothing in this class ties the other values to it, so they stay
        /// readable while it is false.
        /// </summary>
        public bool HybridLagCompensationActive
        {
            get => hybridLagCompensationActive;
            set => hybridLagCompensationActive = value;
        }

        /// <summary>
        /// Together with PingToReachMaxHybridLagCompensation this forms a ping range, 50 to 1000 by
        /// default; the setters accept a start value at or above the max without complaint.
        /// </summary>
        public float PingToStartHybridLagCompensation
        {
            get => pingToStartHybridLagCompensation;
            set => pingToStartHybridLagCompensation = value;
        }

        public float PingToReachMaxHybridLagCompensation
        {
            get => pingToReachMaxHybridLagCompensation;
            set => pingToReachMaxHybridLagCompensation = value;
        }

        /// <summary>
        /// Integer counterpart of the ping range, 50 to 1000 objects by default, and equally
        /// unchecked for ordering or negative values.
        /// </summary>
        public int NetworkObjectCountToStartHybridLagCompensation
        {
            get => networkObjectCountToStartHybridLagCompensation;
            set => networkObjectCountToStartHybridLagCompensation = value;
        }

        public int NetworkObjectCountToReachMaxHybridLagCompensation
        {
            get => networkObjectCountToReachMaxHybridLagCompensation;
            set => networkObjectCountToReachMaxHybridLagCompensation = value;
        }

        /// <summary>
        /// From here on the properties come in Min/Max pairs over the same quantity; every default
        /// keeps Min below Max, for example 0.1 and 1 here.
        /// </summary>
        public float MinNetworkBehaviourGlobalSyncInterval
        {
            get => minNetworkBehaviourGlobalSyncInterval;
            set => minNetworkBehaviourGlobalSyncInterval = value;
        }

        public float MaxNetworkBehaviourGlobalSyncInterval
        {
            get => maxNetworkBehaviourGlobalSyncInterval;
            set => maxNetworkBehaviourGlobalSyncInterval = value;
        }

        /// <summary>
        /// The angular velocity and linear velocity sensitivity pairs both default to 0.1 through
        /// 1.
        /// </summary>
        public float MinNetworkRigidbodyGlobalSyncAngularVelocitySensitivity
        {
            get => minNetworkRigidbodyGlobalSyncAngularVelocitySensitivity;
            set => minNetworkRigidbodyGlobalSyncAngularVelocitySensitivity = value;
        }

        public float MaxNetworkRigidbodyGlobalSyncAngularVelocitySensitivity
        {
            get => maxNetworkRigidbodyGlobalSyncAngularVelocitySensitivity;
            set => maxNetworkRigidbodyGlobalSyncAngularVelocitySensitivity = value;
        }

        public float MinNetworkRigidbodyGlobalSyncVelocitySensitivity
        {
            get => minNetworkRigidbodyGlobalSyncVelocitySensitivity;
            set => minNetworkRigidbodyGlobalSyncVelocitySensitivity = value;
        }

        public float MaxNetworkRigidbodyGlobalSyncVelocitySensitivity
        {
            get => maxNetworkRigidbodyGlobalSyncVelocitySensitivity;
            set => maxNetworkRigidbodyGlobalSyncVelocitySensitivity = value;
        }

        /// <summary>
        /// The transform sync interval minimum defaults lower than the behaviour one, 0.05 against
        /// 0.1, while both maxima default to 1.
        /// </summary>
        public float MinNetworkTransformGlobalSyncInterval
        {
            get => minNetworkTransformGlobalSyncInterval;
            set => minNetworkTransformGlobalSyncInterval = value;
        }

        public float MaxNetworkTransformGlobalSyncInterval
        {
            get => maxNetworkTransformGlobalSyncInterval;
            set => maxNetworkTransformGlobalSyncInterval = value;
        }

        /// <summary>
        /// The position, rotation and scale sensitivity pairs share the same defaults, 0.01 through
        /// 1.
        /// </summary>
        public float MinNetworkTransformGlobalSyncPositionSensitivity
        {
            get => minNetworkTransformGlobalSyncPositionSensitivity;
            set => minNetworkTransformGlobalSyncPositionSensitivity = value;
        }

        public float MaxNetworkTransformGlobalSyncPositionSensitivity
        {
            get => maxNetworkTransformGlobalSyncPositionSensitivity;
            set => maxNetworkTransformGlobalSyncPositionSensitivity = value;
        }

        public float MinNetworkTransformGlobalSyncRotationSensitivity
        {
            get => minNetworkTransformGlobalSyncRotationSensitivity;
            set => minNetworkTransformGlobalSyncRotationSensitivity = value;
        }

        public float MaxNetworkTransformGlobalSyncRotationSensitivity
        {
            get => maxNetworkTransformGlobalSyncRotationSensitivity;
            set => maxNetworkTransformGlobalSyncRotationSensitivity = value;
        }

        public float MinNetworkTransformGlobalSyncScaleSensitivity
        {
            get => minNetworkTransformGlobalSyncScaleSensitivity;
            set => minNetworkTransformGlobalSyncScaleSensitivity = value;
        }

        public float MaxNetworkTransformGlobalSyncScaleSensitivity
        {
            get => maxNetworkTransformGlobalSyncScaleSensitivity;
            set => maxNetworkTransformGlobalSyncScaleSensitivity = value;
        }

        /// <summary>
        /// Send interval pair for player control interactions, defaulting to 0.01 through 1, the
        /// same span as the transform sensitivity pairs.
        /// </summary>
        public float MinPlayerControlInteractionSendTimeInterval
        {
            get => minPlayerControlInteractionSendTimeInterval;
            set => minPlayerControlInteractionSendTimeInterval = value;
        }

        public float MaxPlayerControlInteractionSendTimeInterval
        {
            get => maxPlayerControlInteractionSendTimeInterval;
            set => maxPlayerControlInteractionSendTimeInterval = value;
        }

        /// <summary>
        /// SerializeField keeps these fields private to code while letting Unity save them in the
        /// asset and show them in the Inspector; renaming one makes Unity lose the value stored
        /// under the old name.
        /// </summary>
        [SerializeField]
        private bool hybridLagCompensationActive = true;
        
        [SerializeField]
        private float pingToStartHybridLagCompensation = 50f;

        /// <summary>
        /// Float, unlike the integer object-count fields below, so fractional ping thresholds such
        /// as 75.5 can be stored.
        /// </summary>
        [SerializeField]
        private float pingToReachMaxHybridLagCompensation = 1000f;

        /// <summary>
        /// Whole numbers only, and with no range attribute the Inspector also accepts negatives.
        /// </summary>
        [SerializeField]
        private int networkObjectCountToStartHybridLagCompensation = 50;

        [SerializeField]
        private int networkObjectCountToReachMaxHybridLagCompensation = 1000;

        [SerializeField]
        private float minNetworkBehaviourGlobalSyncInterval = 0.1f;

        [SerializeField]
        private float maxNetworkBehaviourGlobalSyncInterval = 1f;

        [SerializeField]
        private float minNetworkRigidbodyGlobalSyncAngularVelocitySensitivity = 0.1f;

        [SerializeField]
        private float maxNetworkRigidbodyGlobalSyncAngularVelocitySensitivity = 1f;

        [SerializeField]
        private float minNetworkRigidbodyGlobalSyncVelocitySensitivity = 0.1f;

        [SerializeField]
        private float maxNetworkRigidbodyGlobalSyncVelocitySensitivity = 1f;

        [SerializeField]
        private float minNetworkTransformGlobalSyncInterval = 0.05f;

        [SerializeField]
        private float maxNetworkTransformGlobalSyncInterval = 1f;

        [SerializeField]
        private float minNetworkTransformGlobalSyncPositionSensitivity = 0.01f;

        [SerializeField]
        private float maxNetworkTransformGlobalSyncPositionSensitivity = 1f;

        [SerializeField]
        private float minNetworkTransformGlobalSyncRotationSensitivity = 0.01f;

        [SerializeField]
        private float maxNetworkTransformGlobalSyncRotationSensitivity = 1f;

        [SerializeField]
        private float minNetworkTransformGlobalSyncScaleSensitivity = 0.01f;

        [SerializeField]
        private float maxNetworkTransformGlobalSyncScaleSensitivity = 1f;

        [SerializeField]
        private float minPlayerControlInteractionSendTimeInterval = 0.01f;

        [SerializeField]
        private float maxPlayerControlInteractionSendTimeInterval = 1f;
    }
}
