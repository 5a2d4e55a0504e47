using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Weldevia.NAntWizard.Core.BuildProcess {
	/// <summary>
	/// Hosts the IPC endpoint through which a running build reports produced files. Only one
	/// channel can be registered at a time.
	/// </summary>
	internal static class Communicator {
		private static IpcChannel remotingChannel;

		internal static EventHandler<ArtifactExposedRawEventArgs> artifactExposedDelegate;
		public static event EventHandler<ArtifactExposedRawEventArgs> ArtifactExposed {
			add { artifactExposedDelegate += value; }
			remove { artifactExposedDelegate -= value; }
		}

		/// <summary>
		/// Throws if already hosting, so each StartHosting must be paired with StopHosting before
		/// the next build starts.
		/// </summary>
		public static void StartHosting() {
			if (remotingChannel != null)
				throw new InvalidOperationException("IPC hosting was already started");

			// create a new interprocess channel, accessible to the current user only, and register it
			IDictionary properties = new Hashtable();
			// Clients must connect to this fixed port name. exclusiveAddressUse makes a second
			// process claiming the same name fail.
			properties["portName"] = "NAnt";
			properties["exclusiveAddressUse"] = true;

			BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
			// Low keeps remoting deserialization to the restricted type set, so calls carry only
			// simple argument types.
			serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

			// Mono has neither the descriptor constructor nor WindowsIdentity.User, so the
			// descriptor is made only on Windows, in a method Mono never compiles.
			remotingChannel = Environment.OSVersion.Platform == PlatformID.Unix
				? new IpcChannel(properties, null, serverProvider)
				: CreateCurrentUserChannel(properties, serverProvider);
			ChannelServices.RegisterChannel(remotingChannel, false);

			// register IpcFrontEnd class as WellKnown (i.e. create object automatically on client call)
			// once: the registration outlives StopHosting, and a second one is refused.
			if (RemotingConfiguration.GetRegisteredWellKnownServiceTypes().Length == 0)
				RemotingConfiguration.RegisterWellKnownServiceType(typeof(IpcFrontEnd), "WizardFrontEnd",
					WellKnownObjectMode.SingleCall);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static IpcChannel CreateCurrentUserChannel(IDictionary properties, BinaryServerFormatterSinkProvider serverProvider) {
			return new IpcChannel(properties, null, serverProvider, CreateCurrentUserDescriptor());
		}

		/// <summary>
		/// Builds a DACL with a single allow entry for the current user. Access mask -1 grants all
		/// rights, and other accounts get no entry.
		/// </summary>
		private static CommonSecurityDescriptor CreateCurrentUserDescriptor() {
			SecurityIdentifier currentUser;
			using (WindowsIdentity identity = WindowsIdentity.GetCurrent()) {
				currentUser = identity.User;
			}
			DiscretionaryAcl acl = new DiscretionaryAcl(false, false, 1);
			acl.AddAccess(AccessControlType.Allow, currentUser, -1, InheritanceFlags.None, PropagationFlags.None);
			return new CommonSecurityDescriptor(false, false,
				ControlFlags.GroupDefaulted | ControlFlags.OwnerDefaulted | ControlFlags.DiscretionaryAclPresent,
				null, null, null, acl);
		}

		/// <summary>
		/// Unregisters the channel and resets the field so StartHosting can run again.
		/// </summary>
		public static void StopHosting() {
			ChannelServices.UnregisterChannel(remotingChannel);
			remotingChannel = null;
		}
	}
}
