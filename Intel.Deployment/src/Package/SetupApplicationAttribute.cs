using System;

namespace Intel.Deployment.Package
{
    /// <summary>
    /// Defines the Application type to be launched for Bundle UI initialization and related actions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class SetupApplicationAttribute : Attribute
    {
        /// <summary>
        /// Set once through the constructor; the property setter is private.
        /// </summary>
        private Type setupApplicationType;

        /// <summary>
        /// Default constructor providing the Application's Type.
        /// </summary>
        /// <param name="setupApplicationType"></param>
        public SetupApplicationAttribute(Type setupApplicationType) { SetupApplicationType = setupApplicationType; }

        /// <summary>
        /// The Type of the Application to be launched.
        /// </summary>
        public Type SetupApplicationType { get { return setupApplicationType; } private set { setupApplicationType = value; } }
    }
}
