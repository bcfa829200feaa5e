// Stands in for UnityEngine.Joint, HingeJoint, ConfigurableJoint and their limit structs: settings stored only,
// nothing is simulated.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 axis { get; set; }
        public Vector3 connectedAnchor { get; set; }
        /// <summary>
        /// Unlike Unity, setting this true never recomputes connectedAnchor; both stay plain stored
        /// values.
        /// </summary>
        public bool autoConfigureConnectedAnchor { get; set; }
    }

    public sealed class HingeJoint : Joint
    {
        public bool useLimits { get; set; }
        public JointLimits limits { get; set; }
    }

    public sealed class ConfigurableJoint : Joint
    {
        public SoftJointLimit lowAngularXLimit { get; set; }
        public SoftJointLimit highAngularXLimit { get; set; }
    }

    public struct JointLimits
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }
}
