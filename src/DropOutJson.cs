/*
 * The JSON column of the drop-out table: the goods a level drops.
 */
using System.Collections.Generic;

public class DropOutJson
{
    public List<DropOutItem> DropOutItemList = new List<DropOutItem>();
}
