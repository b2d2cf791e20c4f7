/*
 * Fills a static shop table once, pairing each XML child node with the store product named by its
 * product id node. Icon and discount come from the XML; price, title and description come from the
 * store's localized metadata. Initialize must run before the getters, which read the array by
 * position.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// Builds the shop list by index: the XML node n is paired with the store product of its id, and the
/// XML must hold at least itemCount entries.
/// </summary>
public class ShopItemTable
{
    private enum ItemProperty
	{
		ICON			= 0,
		NAME			= 1,
		DESCRIPTION 	= 2,
		DISCOUNT        = 3,
		PRODUCT_ID      = 4
	}

	private struct ShopStruct
	{
		public string icon;
		public string name;
		public string description;
		public string price;
		public string product_id;
		public string discount;
		public bool   is_on_sale;
	};

    /// <summary>
    /// The item count Initialize was given, as GetItemCount returns it.
    /// </summary>
    private static int itemCount;

	static ShopStruct[] myStruct ;
	
	public static bool initialized = false;
	
	public static void Initialize(XmlNode db, int itemCount)
	{
        if (initialized)
            return;

        Debug.Log("ShopItemTable 1");
        // The array and count are set before the store check. If the store controller is null, the
        // getters return default entries (null strings, false) and initialized stays false, so a
        // later call runs again.
        myStruct = new ShopStruct[itemCount];
        ShopItemTable.itemCount = itemCount;

        Debug.Log("ShopItemTable 3");
        if (Purchaser.m_StoreController == null)
            return;

        foreach(var item in Purchaser.m_StoreController.products.all)
        {
            Debug.Log(item.metadata.localizedTitle);
            Debug.Log(item.metadata.localizedDescription);
            Debug.Log(item.metadata.localizedPriceString);
        }

        Debug.Log("ShopItemTable 4");

        for (int n = 0; n < itemCount; ++n)
        {
            // Child nodes are picked by position: GetHashCode on these int-backed enum values
            // gives the underlying value, 0 for ICON, 3 for DISCOUNT and 4 for PRODUCT_ID. Each
            // item node must therefore list its children in that order.
            myStruct[n].icon = db.ChildNodes[n].ChildNodes[ItemProperty.ICON.GetHashCode()].InnerText;
            // WithID looks up the store product whose id matches the text of child 4.
            var product = Purchaser.m_StoreController.products.WithID(db.ChildNodes[n].ChildNodes[ItemProperty.PRODUCT_ID.GetHashCode()].InnerText);
            myStruct[n].price = product.metadata.localizedPrice.ToString();
            myStruct[n].name = product.metadata.localizedTitle;
            myStruct[n].description =product.metadata.localizedDescription;

            string removeAppName = @"(Tiny Monkey Escape)";
            // Removes a fixed substring from the store title before it is shown; titles without it
            // are unchanged.
            myStruct[n].name = myStruct[n].name.Replace(removeAppName, string.Empty);
            Debug.Log("Trimmed name: "+myStruct[n].name);

            myStruct[n].product_id = db.ChildNodes[n].ChildNodes[ItemProperty.PRODUCT_ID.GetHashCode()].InnerText;
            myStruct[n].is_on_sale = false;
            myStruct[n].discount = db.ChildNodes[n].ChildNodes[ItemProperty.DISCOUNT.GetHashCode()].InnerText;

            // Any discount above 0 marks the item on sale. For example, " 15 " trims to 15 and
            // sets is_on_sale, while "0" leaves it false. A non-numeric or empty discount makes
            // Convert throw.
            if(System.Convert.ToInt32(myStruct[n].discount.Trim()) > 0)
            {
                Debug.Log("discount = "+System.Convert.ToInt32(myStruct[n].discount.Trim()));
                myStruct[n].is_on_sale = true;
            }
        }
        Debug.Log("ShopItemTable 5");
        initialized = true;
	}

    public static int GetItemCount()
	{
		return itemCount;
	}

    /// <summary>
    /// Resolves a text id by parsing it as a STRING_ID member name; Enum.Parse throws if no name
    /// matches.
    /// </summary>
    public static string GetLocalString(string id)
    {
        return StringTable.StringById((StringTable.STRING_ID)System.Enum.Parse(typeof(StringTable.STRING_ID), id), 0);
    }

    public static string GetIconName(int id)
	{
		return myStruct[id].icon;
	}

    public static string GetName(int id)
	{
        return myStruct[id].name;
	}

    public static string GetProductID(int id)
    {
        return myStruct[id].product_id;
    }

    public static string GetDescription(int id)
	{
        return myStruct[id].description;
	}

    public static string GetPrice(int id)
	{
	    return myStruct[id].price;
	}

    public static string GetDiscount(int id)
    {
        return myStruct[id].discount;
    }

    public static bool GetIsOnSale(int id)
    {
        return myStruct[id].is_on_sale;
    }
}
