/*
 * Settings window contract: FormVisible reports show and hide, and SetLocked blocks edits while a
 * capture runs.
 */
using System;

namespace Mars.inPhoto.Core.UI
{
	public interface ICameraSettingsUI
	{
		IObservable<bool> FormVisible { get; }
		void Show();
		void Close();
		void SetLocked(bool locked);
		void SetVisible(bool visible);
	}
}
