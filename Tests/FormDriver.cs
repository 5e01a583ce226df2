using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
	/// <summary>Reaches a form's own controls and handlers, and answers the modal dialogs they open.</summary>
	public static class FormDriver
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, Any).GetValue(owner);
		}

		public static object Call(object owner, string method, params object[] args)
		{
			return owner.GetType().GetMethod(method, Any).Invoke(owner, args);
		}

		public static void Click(object owner, string handler)
		{
			Call(owner, handler, null, EventArgs.Empty);
		}

		/// <summary>
		/// Runs action; each modal form it opens is passed to look at (its text and controls) and
		/// then closed. Gives the titles of the closed forms.
		/// </summary>
		public static List<string> Answering(Action action, Action<Form> look = null)
		{
			List<string> seen = new List<string>();
			List<Form> before = new List<Form>();
			foreach (Form f in Application.OpenForms)
				before.Add(f);
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form f in new List<Form>(CollectionOf(Application.OpenForms)))
					if (!before.Contains(f) && f.Visible)
					{
						seen.Add(f.Text);
						if (look != null)
							look(f);
						f.Close();
					}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return seen;
		}

		/// <summary>Answers a file dialog with the given file and its Open button.</summary>
		public static void ChooseFile(Form dialog, string file)
		{
			foreach (Control c in All(dialog))
				if (c is ComboBox && c.Visible && c.Enabled)
					c.Text = file;
			foreach (Control c in All(dialog))
				if (c is Button && c.Text.Replace("&", "") == "Open")
					((Button)c).PerformClick();
		}

		static IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in All(c))
					yield return d;
			}
		}

		static IEnumerable<Form> CollectionOf(FormCollection forms)
		{
			foreach (Form f in forms)
				yield return f;
		}
	}
}
