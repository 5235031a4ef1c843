/*
 * CRUD store for UserItem rows, built on UserBaseCrud<UserItem>.
 */
using UnityEngine;

public class UserItemCrud : UserBaseCrud<UserItem>
{
    public UserItemCrud() : base()
    {
    }
}
