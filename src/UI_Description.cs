/*
 * Shows a popup page with an item's name, icon and description. An amount appears only when it is
 * above 1, formatted by ConvertCurrency. OpenDescription fills the shared instance before opening
 * it, so the text is set before the page appears.
 */
using UnityEngine; 
using UnityEngine.UI;

public class UI_Description : UI_Page_BasicAnimation<UI_Description>
{
	[Space(-10), Header("UI Object")] 
	[SerializeField] private Text itemName = null; 
	[SerializeField] private Text itemAmount = null; 
	[SerializeField] private Text itemDescription = null; 
	[SerializeField] private Image itemIcon = null; 

	public static void OpenDescription(string _name, Sprite _sprite, string _description, int _amount = 1)
	{
		instance.Internal_SetData(_name, _sprite, _description, _amount);
		UI_Description.OpenPage();
	}

	private void Internal_SetData(string _name, Sprite _sprite, string _description, int _amount = 1)
	{
		itemName.text = _name; 
		if(_amount > 1)
		{	
			itemAmount.enabled = true; 
			itemAmount.text = FENRARIXHelper.ConvertCurrency(_amount); 
		}
		else
		{ 
			itemAmount.enabled = false; 
		}
		itemDescription.text = _description; 
		itemIcon.sprite = _sprite; 
	}

	public void ClosePageButton_Click()
	{
		UI_Description.ClosePage();
	}
}
