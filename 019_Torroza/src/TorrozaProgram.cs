/*
 * Sets up the desktop program. Start makes a TorrozaProgram the shared Program.Current and then
 * builds the Autofac container that other code resolves its services from. The two version strings
 * come from GitVersionInformation, which is filled in when the program is built. Start must run
 * before any service is resolved.
 */
using Apt.OmsFrame.Decoder;
using Autofac;
using Torroza.Maps;
using Torroza.Models.Maps;
using Torroza.Models.Models.ReadsCollectors;
using Torroza.Models.Models.SonarServer;
using Torroza.Models.Terminals;
using Torroza.Services;
using Torroza.Terminals.Remote.Services;

namespace Torroza
{
    /// <summary>
    /// The desktop program as Program.Current: its version and the container of its services. App starts it.
    /// </summary>
    public class TorrozaProgram : Models.Program
    {
        public override string AssemblyVersion { get; protected set; } = GitVersionInformation.AssemblySemVer;

        public override string FullSemVer { get; protected set; } = GitVersionInformation.FullSemVer;

        public static void Start()
        {
            Current = new TorrozaProgram();
            Container = BuildContainer();
        }

        public static IContainer BuildContainer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<EncryptionService>().As<IEncryptionService>();
            // SingleInstance makes every resolve share one SonarServerService. The other
            // registrations give a new instance on each resolve, which is Autofac's default.
            builder.RegisterType<SonarServerService>().As<ISonarServerService>().SingleInstance();
            builder.RegisterType<FrameDecoder>().As<IFrameDecoder>();
            builder.RegisterType<WebReadsCollectorsService>().As<IReadsCollectorsService>();
            builder.RegisterType<LicenceService>().As<IIm4LicenceService>();
            builder.RegisterType<MapService>().As<IMapService>();
            return builder.Build();
        }
    }
}
