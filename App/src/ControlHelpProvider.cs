/*
 * Keeps per-control help settings in hashtables keyed by the control, and answers each control's
 * help requests from them. Setting a non-empty help string or keyword, or any navigator, also
 * turns ShowHelp on. Every setter then calls UpdateEventHookups, which subscribes or unsubscribes
 * this provider's handlers to match that flag. GotHelpRequest chooses between a popup of the help
 * string and opening the HelpNamespace file, and GotAccessibilityHelpRequest passes the same
 * settings to accessibility clients.
 */
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace App
{
	/// <summary>
	/// Extender component that gives controls a popup help string and
	/// a topic in a compiled help file.
	/// 
	/// A popup is shown while a mouse button is pressed; otherwise the help
	/// file is opened at the control's keyword, or the popup is shown when
	/// no help file is set.
	/// </summary>
	[System.ComponentModel.ProvideProperty("ShowHelp", typeof(System.Windows.Forms.Control))]
	[System.ComponentModel.ProvideProperty("HelpString", typeof(System.Windows.Forms.Control))]
	[System.ComponentModel.ProvideProperty("HelpNavigator", typeof(System.Windows.Forms.Control))]
	[System.ComponentModel.ProvideProperty("HelpKeyword", typeof(System.Windows.Forms.Control))]
	public class ControlHelpProvider : Component, IExtenderProvider
	{
		public ControlHelpProvider()
		{
			// Make sure there is a valid window handle to own the help window.
			helpForm.CreateControl();
		}

		public virtual bool CanExtend(object target)
		{
			return target is Control;
		}

		public virtual string GetHelpKeyword(Control ctl)
		{
			return (string)HelpKeywords[ctl];
		}

		public virtual HelpNavigator GetHelpNavigator(Control ctl)
		{
			object o = HelpNavigators[ctl];
			if (o != null)
			{
				return (HelpNavigator)o;
			}
			// A control with no navigator stored falls back to AssociateIndex.
			return HelpNavigator.AssociateIndex;
		}

		public virtual string GetHelpString(Control ctl)
		{
			return (string)HelpStrings[ctl];
		}

		public virtual bool GetShowHelp(Control ctl)
		{
			object o = HelpBindings[ctl];
			// No entry means the flag was never set or was removed by ResetShowHelp, and it counts
			// as off.
			if (o == null)
				return false;
			return (bool)o;
		}

		private void GotHelpRequest(object sender, HelpEventArgs hevent)
		{
			Control ctl = (Control) sender;
			string helpString = GetHelpString(ctl);
			string helpKeyword = GetHelpKeyword(ctl);
			HelpNavigator helpNavigator = GetHelpNavigator(ctl);
			// The settings are read before this test; when ShowHelp is off, the event is left
			// unhandled.
			if (!GetShowHelp(ctl))
				return;

			// A pressed mouse button asks for the popup text.
			if (Control.MouseButtons != MouseButtons.None && helpString != null && helpString.Length > 0) 
			{
				Help.ShowPopup(ctl, helpString, hevent.MousePos);
				hevent.Handled = true;
			}

			// With a help file set, this branch always marks the event handled: a non-empty
			// keyword opens the file at that keyword with the control's navigator, otherwise the
			// file opens with the navigator alone. So the popup below is reached only when
			// HelpNamespace is null.
			if (!hevent.Handled && HelpNamespace != null)
			{
				if (helpKeyword != null && helpKeyword.Length > 0) 
				{
					Help.ShowHelp(helpForm, HelpNamespace, helpNavigator, helpKeyword);
					hevent.Handled = true;
				}
				if (!hevent.Handled)
				{
					Help.ShowHelp(helpForm, HelpNamespace, helpNavigator);
					hevent.Handled = true;
				}
			}

			if (!hevent.Handled)
			{
				if (helpString != null && helpString.Length > 0) 
				{
					Help.ShowPopup(ctl, helpString, hevent.MousePos);
					hevent.Handled = true;
				}
			}
		}

		private void GotAccessibilityHelpRequest(object sender, QueryAccessibilityHelpEventArgs hevent)
		{
			Control ctl = (Control) sender;
			hevent.HelpString = GetHelpString(ctl);
			hevent.HelpKeyword = GetHelpKeyword(ctl);
			hevent.HelpNamespace = HelpNamespace  ;
		}

		public virtual void ResetShowHelp(Control ctl)
		{
			// Only the stored flag is removed; the handlers stay subscribed, but GotHelpRequest
			// then returns early because GetShowHelp yields false.
			HelpBindings.Remove(ctl);
		}

		public virtual void SetHelpString(Control ctl, string value)
		{
			HelpStrings[ctl] = value;
			// A null or empty string does not turn ShowHelp off again; a flag set earlier stays as
			// it was.
			if (value != null && value.Length != 0)
			{
				SetShowHelp(ctl, true);
			}
			UpdateEventHookups(ctl);
		}

		public virtual void SetHelpKeyword(Control ctl, string value)
		{
			HelpKeywords[ctl] = value;
			if (value != null && value.Length > 0)
			{
				SetShowHelp(ctl, true);
			}
			UpdateEventHookups(ctl);
		}

		internal virtual bool HasShowHelp(Control ctl)
		{
			return HelpBindings.ContainsKey(ctl);
		}

		public virtual void SetHelpNavigator(Control ctl, HelpNavigator navigator)
		{
			HelpNavigators[ctl] = navigator;
			// Any navigator, including the default AssociateIndex, turns ShowHelp on.
			SetShowHelp(ctl, true);
			UpdateEventHookups(ctl);
		}

		public virtual void SetShowHelp(Control ctl, bool showHelp)
		{
			HelpBindings[ctl] = showHelp;
			UpdateEventHookups(ctl);
		}

		public override string ToString()
		{
			return base.ToString() + StringTable.ReadString(24975) + HelpNamespace;
		}

		/// <summary>
		/// EventsHooked records which controls are subscribed, so repeated setter calls add each
		/// handler only once and only a subscribed control is unsubscribed; turning the flag off
		/// also drops the control from that table.
		/// </summary>
		private void UpdateEventHookups(Control ctl)
		{
			bool showHelp = GetShowHelp(ctl);
			if (!showHelp)
			{
				if (EventsHooked.ContainsKey(ctl))
				{
					ctl.HelpRequested -=
						new HelpEventHandler(GotHelpRequest);
					ctl.QueryAccessibilityHelp -=
						new QueryAccessibilityHelpEventHandler(GotAccessibilityHelpRequest);

					EventsHooked.Remove(ctl);
				}
				return;
			}
			if (!EventsHooked.ContainsKey(ctl)) 
			{
				ctl.HelpRequested +=
					new HelpEventHandler(GotHelpRequest);
				ctl.QueryAccessibilityHelp +=
					new QueryAccessibilityHelpEventHandler(GotAccessibilityHelpRequest);
				EventsHooked[ctl] = ctl;
			}
		}
		public virtual string HelpNamespace { get; set; }

		private Hashtable EventsHooked = new Hashtable(5);
		private Hashtable HelpKeywords = new Hashtable(5);
		private Hashtable HelpNavigators = new Hashtable(5);
		private Hashtable HelpStrings  = new Hashtable(5);
		private Hashtable HelpBindings = new Hashtable(5);
		/// <summary>
		/// A hidden control used only as the owner passed to Help.ShowHelp; the constructor creates
		/// its handle.
		/// </summary>
		private System.Windows.Forms.Control helpForm = new System.Windows.Forms.Control();
	}
}
