// Stand-in for COM+ (Windows Component Services), a host that can't be had here; Mono's own
// System.EnterpriseServices throws NotImplementedException in ContextUtil and ServiceDomain.
// Only the members that this code uses: contexts entered through ServiceDomain, their
// transaction flag, ids and votes. COM+ transactions themselves are not rebuilt.
using System;
using System.Runtime.InteropServices;

namespace System.EnterpriseServices
{
	public enum TransactionOption { Disabled, NotSupported, Supported, Required, RequiresNew }

	public enum SynchronizationOption { Disabled, NotSupported, Supported, Required, RequiresNew }

	/// <summary>
	/// Base class of a COM+ component; here an ordinary object.
	/// </summary>
	public abstract class ServicedComponent : MarshalByRefObject
	{
	}

	/// <summary>
	/// Settings for a context entered with ServiceDomain.Enter.
	/// </summary>
	public class ServiceConfig
	{
		public bool TrackingEnabled;
		public string TrackingAppName;
		public string TrackingComponentName;
		public TransactionOption Transaction = TransactionOption.Disabled;
	}

	/// <summary>
	/// One context per ServiceDomain.Enter; Leave returns to the outer one.
	/// </summary>
	public static class ServiceDomain
	{
		internal class Context
		{
			internal Context Outer;
			internal Guid ContextId = Guid.NewGuid();
			internal Guid TransactionId;
			internal bool IsInTransaction;
			internal bool? Vote;
		}

		[ThreadStatic]
		internal static Context Current;

		public static void Enter(ServiceConfig cfg)
		{
			Context ctx = new Context();
			ctx.Outer = Current;
			ctx.IsInTransaction = cfg.Transaction == TransactionOption.Required
				|| cfg.Transaction == TransactionOption.RequiresNew;
			if (ctx.IsInTransaction)
				ctx.TransactionId = Guid.NewGuid();
			Current = ctx;
		}

		public static void Leave()
		{
			if (Current == null)
				throw new InvalidOperationException("ServiceDomain.Leave ohne Enter");
			Current = Current.Outer;
		}
	}

	/// <summary>
	/// The current context. Outside any context the ids throw, as COM+ does.
	/// </summary>
	public static class ContextUtil
	{
		private const int CONTEXT_E_NOCONTEXT = unchecked((int)0x8004E004);
		private static readonly Guid applicationId = Guid.NewGuid();
		private static readonly Guid applicationInstanceId = Guid.NewGuid();

		private static ServiceDomain.Context Kontext()
		{
			if (ServiceDomain.Current == null)
				throw new COMException("Kein COM+-Kontext vorhanden", CONTEXT_E_NOCONTEXT);
			return ServiceDomain.Current;
		}

		public static bool IsInTransaction
		{
			get { return ServiceDomain.Current != null && ServiceDomain.Current.IsInTransaction; }
		}

		public static Guid TransactionId
		{
			get { return Kontext().TransactionId; }
		}

		public static Guid ContextId
		{
			get { return Kontext().ContextId; }
		}

		public static Guid ApplicationId
		{
			get { Kontext(); return applicationId; }
		}

		public static Guid ApplicationInstanceId
		{
			get { Kontext(); return applicationInstanceId; }
		}

		public static void SetComplete()
		{
			if (ServiceDomain.Current != null) ServiceDomain.Current.Vote = true;
		}

		public static void SetAbort()
		{
			if (ServiceDomain.Current != null) ServiceDomain.Current.Vote = false;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TransactionAttribute : Attribute
	{
		public TransactionAttribute(TransactionOption val) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SynchronizationAttribute : Attribute
	{
		public SynchronizationAttribute(SynchronizationOption val) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ObjectPoolingAttribute : Attribute
	{
		public ObjectPoolingAttribute(bool enable, int minPoolSize, int maxPoolSize) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class DescriptionAttribute : Attribute
	{
		public DescriptionAttribute(string desc) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EventTrackingEnabledAttribute : Attribute
	{
		public EventTrackingEnabledAttribute(bool val) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class AutoCompleteAttribute : Attribute
	{
	}
}
