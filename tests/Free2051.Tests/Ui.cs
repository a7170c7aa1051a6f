using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Temperature.Application.Free2051;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Free2051.Tests
{
	/// <summary>Drives the real MainFrm: controls by name, private members by reflection.</summary>
	static class Ui
	{
		public static ApplicationSettingsBase Settings
		{
			get { return (ApplicationSettingsBase)typeof(MainFrm).Assembly.GetType("Temperature.Application.Free2051.Properties.Settings").GetProperty("Default").GetValue(null); }
		}

		/// <summary>Settings as a new user has them: the test run's saved file is deleted, so nothing is assigned.</summary>
		public static void NewUser()
		{
			foreach (var file in Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).GetFiles("user.config", SearchOption.AllDirectories))
				if (file.FullName.Contains("Free2051.Tests_"))
					file.Delete();
			Settings.Reload();
		}

		public static MainFrm Open()
		{
			var form = new MainFrm();
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static void WaitFor(Func<bool> done, int ms = 10000)
		{
			var end = DateTime.Now.AddMilliseconds(ms);
			while (!done())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true)[0];
		}

		public static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		public static object Prop(object target, string property)
		{
			return target.GetType().GetProperty(property).GetValue(target);
		}

		/// <summary>A measurement row's graph points.</summary>
		public static System.Collections.IList Points(object row)
		{
			return Get<System.Collections.IList>(row, "Values");
		}

		public static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		/// <summary>Answers the next dialog that match finds among the open forms, from the message loop, until disposed.</summary>
		public static IDisposable Answer(Func<Form, bool> match, Action<Form> act)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
					if (f.Visible && match(f))
					{
						timer.Dispose();
						act(f);
						return;
					}
			};
			timer.Start();
			return timer;
		}

		static IEnumerable<Form> Cast(this FormCollection forms)
		{
			foreach (Form f in forms)
				yield return f;
		}

		/// <summary>Presses OK on the next dialog of type T after act fills it in.</summary>
		public static void Ok<T>(Action<T> act = null) where T : Form
		{
			Answer(f => f is T, f => { if (act != null) act((T)f); f.DialogResult = DialogResult.OK; });
		}

		/// <summary>Gives the next message box the result; its text lands in the list returned.</summary>
		public static List<string> MessageBox(DialogResult result)
		{
			var texts = new List<string>();
			Answer(f => f.GetType().Name.Contains("MessageBox"), f =>
			{
				texts.Add(Get<string>(f, "msgbox_text"));
				f.DialogResult = result;
			});
			return texts;
		}

		/// <summary>Raises a button's Click, also when its tab is not shown.</summary>
		public static void Click(Control root, string button)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<Button>(root, button), new object[] { EventArgs.Empty });
		}
	}
}
