using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AT.Models.Devices.Models;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Xunit;
using DeviceTypes = AT.Models.Devices.Types;

namespace Torroza.Tests
{
    public class ModelsTests
    {
        class Node : IAddressNode
        {
            public string Name { get; set; }
            public IAddressNode Parent { get; set; }
            public ICollection<IAddressNode> Childrens { get; set; } = new List<IAddressNode>();
            public AddressNodeTypes Type { get; set; }
            public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
            public string Comment { get; set; }
            public string Owner { get; set; }
            public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
        }

        class Route : IRoute
        {
            public string Name { get; set; }
            public ICollection<IRouteAddressNode> Buildings { get; set; }
        }

        class Link : IRouteAddressNode
        {
            public IRoute Route { get; set; }
            public IAddressNode AddressNode { get; set; }
            public int OrderNumer { get; set; }
        }

        static Node Add(Node parent, AddressNodeTypes type, string name)
        {
            var node = new Node { Name = name, Type = type, Parent = parent };
            parent?.Childrens.Add(node);
            return node;
        }

        [Fact]
        public void RouteHelpersWalkTheAddressTreeAndMapDeviceModels()
        {
            var five = Add(null, AddressNodeTypes.Building, "5");
            var staircase = Add(five, AddressNodeTypes.Staircase, "I");
            var local = Add(staircase, AddressNodeTypes.Local, "12");
            var seven = Add(null, AddressNodeTypes.Building, "7");
            var route = new Route { Buildings = new List<IRouteAddressNode> { new Link { AddressNode = five }, new Link { AddressNode = seven } } };

            Assert.Equal(new[] { "5", "7", "I", "12" }, route.GetAllAddressNodes().Select(n => n.Name));
            Assert.Equal("5 12", local.GetAddressString());
            Assert.Equal("5", staircase.GetAddressString());
            Assert.Equal(Enum.GetValues(typeof(AtWmbus01)), ExtensionMethods.GetDeviceModelEnum(DeviceTypes.AtWmbus01));
        }

        [Fact]
        public void RouteHelpersRejectWhatTheyCannotMap()
        {
            Assert.Empty(new Route().GetAllAddressNodes());
            Assert.Throws<ApplicationException>(() => Add(null, AddressNodeTypes.Group, "g").GetAddressString());
            Assert.Throws<ApplicationException>(() => ExtensionMethods.GetDeviceModelEnum(DeviceTypes.Integra));
        }

        // A context that runs what is sent to it when the creating thread takes it from the queue.
        class QueueContext : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

            public override void Send(SendOrPostCallback d, object state)
            {
                using (var done = new ManualResetEventSlim())
                {
                    Queue.Add(() => { d(state); done.Set(); });
                    done.Wait();
                }
            }
        }

        static T OnOwnContext<T>(Func<QueueContext, T> test)
        {
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            try { return test(context); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        static void RunNext(QueueContext context)
        {
            Assert.True(context.Queue.TryTake(out var action, 10000));
            action();
        }

        [Fact]
        public void EmptyTerminalConnectEndsInDisconnectedOnTheCreatingThread()
        {
            OnOwnContext(context =>
            {
                var terminal = new EmptyTerminal();
                Thread raisedOn = null;
                var connected = false;
                terminal.Connected += (t, d) => connected = true;
                terminal.Disconnected += t => raisedOn = Thread.CurrentThread;
                terminal.Connect();
                RunNext(context);
                Assert.Same(Thread.CurrentThread, raisedOn);
                Assert.False(connected || terminal.IsConnected);
                Assert.Equal("EmptyTerminal cannot connect to database", terminal.Error.Message);
                Assert.Throws<ApplicationException>(() => terminal.Disconnect());
                return 0;
            });
        }
    }
}
