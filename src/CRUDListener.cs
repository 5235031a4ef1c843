/*
 * Subscribes a handler to a CRUD's onChange at construction. The subscription lasts until detach
 * removes it.
 */
using UnityEngine;

public class CRUDListener<T> where T : class, JsonSerializer,  new()
{
    private CRUD<T> crud;
    private CRUDOnChange handler;

    public CRUDListener(CRUD<T> crud, CRUDOnChange crudOnChange)
    {
        this.crud = crud;
        this.handler = crudOnChange;
        this.crud.onChange += handler;
    }

    public void detach()
    {
        crud.onChange -= handler;
    }
}
