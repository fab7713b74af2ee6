/*
 * Indexes shop item balance entries by name in a dictionary built from an array; a lookup of an
 * unknown name returns null.
 */
using System;
using System.Collections.Generic;

public class ShopBalance
{
	public Dictionary<string, ShopItemBalance> items;

	/// <summary>
	/// Each entry goes through AddItem, so the first occurrence of a name wins.
	/// </summary>
	public ShopBalance(ShopItemBalance[] itemsList)
	{
		items = new Dictionary<string, ShopItemBalance>();

		foreach( ShopItemBalance itemBalance in itemsList )
		{
			AddItem( itemBalance );
		}
	}

	public void AddItem(ShopItemBalance item)
	{
		// Later items with a name already present are skipped without error.
		if(!items.ContainsKey(item.name))
		{
			items.Add(item.name, item);
		}
	}

	/// <summary>
	/// If not exists, return null
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public ShopItemBalance GetItem(string name)
	{
		if(items.ContainsKey(name))
		{
			return items[name];
		}

		return null;
	}
}

[Serializable]
public class ShopItemBalance
{
	public string name;
	public int price= 0;
	public float value = 0;

	public override string ToString()
	{
		// Labels are wrapped in green color tags and values in yellow ones.
		return string.Format( "<color=green>ShopItem</color> Name:<color=yellow>{0}</color> Price:<color=yellow>{1}</color> Value:<color=yellow>{2}</color>", this.name, this.price, this.value );
	}
}
