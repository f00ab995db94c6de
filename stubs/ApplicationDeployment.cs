// Stand-in for System.Deployment's ApplicationDeployment (ClickOnce; Mono's System.Deployment is
// empty). A build run from its folder is not network-deployed.

namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        public static bool IsNetworkDeployed => false;

        public static ApplicationDeployment CurrentDeployment =>
            throw new InvalidOperationException("The application is not network-deployed.");

        public Version CurrentVersion { get; }
    }
}
