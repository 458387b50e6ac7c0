/*
 * Entry point: sets the UI culture, reads an optional "/twain FILE" argument, builds the Autofac
 * container, runs the main form, and then disposes the open forms and saves both settings. The
 * tests call Register, Start and Stop directly and add their own registrations before building.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Windows.Forms;
using Autofac;
using Mars.Common.Tools;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Ps.Camera.Settings;

namespace Mars.inPhoto.Ps.Gui
{
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			// The first call keeps this thread's culture for the others.
			Languages.AdjustCurrentThreadCulture();
			// Only exactly two arguments with /twain first are recognized; any other arguments
			// start capture mode.
			if (args.Length == 2 && args[0] == "/twain")
				AppInfo.TwainFile = args[1];

			Application.Run(Start(Register().Build()));
			Stop();
		}

		internal static ContainerBuilder Register()
		{
			var builder = new ContainerBuilder();
			// Every IService class in both assemblies becomes a singleton under all its
			// interfaces, and also under its own type when ServiceMeta has RegisterSelf set.
			builder.RegisterAssemblyTypes(typeof(Program).Assembly, typeof(IService).Assembly)
				.AssignableTo<IService>()
				.As(t => t.GetCustomAttribute<ServiceMetaAttribute>()?.RegisterSelf == true ? t.GetInterfaces().Append(t) : t.GetInterfaces())
				.SingleInstance();
			// The presenter is a singleton, resolved as itself and as IInPhotoCommandsHandler, and
			// gets its services through property injection.
			builder.RegisterType<MainFormPresenter>().AsSelf().As<IInPhotoCommandsHandler>().PropertiesAutowired().SingleInstance();
			// The scheduler runs work on the main form's thread, so resolving it also resolves the
			// main form.
			builder.Register(c => new ControlScheduler((Control)c.Resolve<IMainForm>())).As<IScheduler>().SingleInstance();
			// ExternallyOwned means the container never disposes these dialogs.
			builder.RegisterType<FatalErrorDialog>().ExternallyOwned();
			builder.RegisterType<CameraSettingsForm>().As<ICameraSettingsForm>();
			builder.RegisterType<ZoomControl>();
			return builder;
		}

		internal static Form Start(IContainer container)
		{
			var mainForm = container.Resolve<IMainForm>();
			container.Resolve<MainFormPresenter>().Initialize(mainForm);
			return (Form)mainForm;
		}

		// Disposed, not closed, the settings panel saves its place and stays remembered as open.
		internal static void Stop()
		{
			// OpenForms is copied first, because disposing forms changes that collection while it
			// is being enumerated.
			foreach (var form in Application.OpenForms.Cast<Form>().ToList())
				form.Dispose();
			Core.Properties.Settings.Default.Save();
			Properties.Settings.Default.Save();
		}
	}
}
