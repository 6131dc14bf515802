using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button of a menu list (store, coins). One instance holds the list in Buttons; each item of
/// the list draws itself with DisplayButton.
/// </summary>
public class MenuListButton
{
	/// <summary>
	/// Where the parts of a button are drawn.
	/// </summary>
	[Serializable]
	public class ButtonInfo
	{
		public Rect backgroundRect;
		public Rect nameRect;
	}

	public List<MenuListButton> Buttons { get; set; }
	public string Id { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public bool IsBought { get; set; }
	public bool IsSelected { get; set; }
	public bool IsChecked { get; set; }
	public ButtonInfo Info { get; set; }
	public ButtonInfo CheckedInfo { get; set; }
	public Texture2D ButtonBackground { get; set; }
	public GUISkin MenuSkin { get; set; }
	public Font ButtonNameFont { get; set; }

	public virtual void DisplayButton(float padding, bool handleTap)
	{
	}

	public void UncheckAll()
	{
		foreach (MenuListButton button in Buttons)
		{
			button.IsChecked = false;
		}
	}

	public void SetChecked(MenuListButton button)
	{
		button.IsChecked = true;
	}

	public void UnselectAll()
	{
		foreach (MenuListButton button in Buttons)
		{
			button.IsSelected = false;
		}
	}

	/// <summary>
	/// The buttons with these ids, in the order of the ids.
	/// </summary>
	public List<MenuListButton> GetButtonsById(List<string> ids)
	{
		List<MenuListButton> result = new List<MenuListButton>();
		foreach (string id in ids)
		{
			result.AddRange(Buttons.FindAll(button => button.Id == id));
		}
		return result;
	}

	public List<MenuListButton> GetNonBoughtButtonsById(List<string> ids)
	{
		return GetButtonsById(ids).FindAll(button => !button.IsBought);
	}
}
