/*
 * Contract for a screen that can be shown and hidden.
 */
using UnityEngine;

public interface IScreen
{
	void Show();
	void Hide();
}
