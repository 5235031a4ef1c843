/*
 * CRUD store for Item rows, with behaviour coming entirely from CRUD<Item>.
 */
using UnityEngine;

public class ItemCrud : CRUD<Item>
{
    public ItemCrud()
        : base()
    {
    }
}
