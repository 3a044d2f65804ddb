/*
 * A serializable record of one equipment item, as read from the Equipment data file.
 */
using System;

[Serializable]
public class EquipmentDetail
{
    public int id;
    public string name;
    public string type;
    public string purchaseMethod;
    public string productID;
}
