/*
 * Checks the two dialog paths: GUIMessageDialog with its callback, and the named dialogs UIManager
 * shows and hides. Both tests wait two seconds first, and both check that closing a dialog leaves
 * ShowingDialogList empty.
 */
using System.Collections.Generic;
using GameMessageBox;
using UnityEngine;
using Xunit;

public class DialogTests
{
	[Fact]
	public void MessageBoxYesAndNoReachTheCallbackAndLeaveTheShowingList()
	{
		using (var game = new TestGame())
		{
			game.Wait(2);
			var answers = new List<DialogResult>();
			foreach (string button in new[] { "Btn01", "Btn02" })
			{
				// The callback returns true and records each answer, so the order of answers can
				// be checked after the loop.
				GUIMessageDialog.Show(r => { answers.Add(r); return true; }, "出陣します。", MessageBoxButtons.YesNo);
				game.Wait(0.1f);
				Assert.Contains("dialogs: MessageBox", game.Screen());
				Assert.Contains("出陣します。", game.Screen());
				// Btn01 answers Yes and Btn02 answers No, as the final check shows. Either button
				// removes the dialog from the showing list.
				game.Do("click " + button);
				Assert.Empty(UIManager.Instance.ShowingDialogList);
				Assert.False(UIManager.Instance.HasShowingDialog());
			}
			Assert.Equal(new[] { DialogResult.Yes, DialogResult.No }, answers);
			NoExceptions();
		}
	}

	[Fact]
	public void HandlerDialogsShowAndHideAndUnknownDialogsDoNothing()
	{
		using (var game = new TestGame())
		{
			game.Wait(2);
			UIManager ui = UIManager.Instance;
			// UIOption adds nothing to the showing list and shows nothing.
			ui.ShowDialog(DialogName.UIOption);
			Assert.Empty(ui.ShowingDialogList);
			Assert.False(ui.HasShowingDialog());
			ui.ShowDialog(DialogName.UILevelMax);
			Assert.True(ui.HasShowingDialog());
			// UILevelMax is shown by activating its handler's GameObject, and hiding it
			// deactivates that object again.
			Assert.True(game.Find<UIMaxLevelHandler>().gameObject.activeInHierarchy);
			ui.HideDialog(DialogName.UILevelMax);
			Assert.False(ui.HasShowingDialog());
			Assert.Empty(ui.ShowingDialogList);
			Assert.False(game.Find<UIMaxLevelHandler>().gameObject.activeInHierarchy);
		}
	}
}
