/*
 * Shows IDialogs one at a time. ShowDialog shows a dialog at once when none is current and queues
 * it otherwise. When the current dialog raises OnDialogHidden, the handler detaches itself and
 * shows the next queued dialog. QueueDialog only enqueues, so its dialog waits until a dialog
 * shown through ShowDialog is hidden.
 */
using System;
using System.Collections.Generic;

public class DialogSequence {
	private Queue<IDialog> dialogQueue;
	private IDialog currentDialog;
	
	
	public DialogSequence() {
		currentDialog = null;
		dialogQueue = new Queue<IDialog>();
	}
	
	public void ShowDialog(IDialog toShow) {
		if (currentDialog == null) {
			currentDialog = toShow;
			currentDialog.OnDialogHidden+= HandleCurrentDialogHidden;
			currentDialog.ShowDialog();
		} else {
			dialogQueue.Enqueue(toShow);
		}
	}
	
	public void QueueDialog(IDialog toEnqueue) {
		dialogQueue.Enqueue(toEnqueue);
	}
	
	private void HandleCurrentDialogHidden(object sender, EventArgs e) {
		currentDialog.OnDialogHidden-= HandleCurrentDialogHidden;
		currentDialog = null;
		
		if (dialogQueue.Count > 0) {
			ShowDialog(dialogQueue.Dequeue());
		}
	}
}
