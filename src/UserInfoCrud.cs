/*
 * Stores UserInfo records, giving the base a copy on Insert and Update and keeping one in-memory
 * entry per id.
 */
using System.Collections.Generic;

public class UserInfoCrud : UserBaseCrud<UserInfo> {
    public override void Update(UserInfo t) {
        UserInfo clone = new UserInfo(t);
        base.Update(clone);
    }

    public override void Insert(UserInfo t) {
        UserInfo clone = new UserInfo(t);
        base.Insert(clone);
    }

    public void Cache(UserInfo t) {
        string id = t.GetId().ToString();
        // Removing first avoids the exception Dictionary.Add throws on an existing key.
        if (dict.ContainsKey(id)) dict.Remove(id);
        dict.Add(id, t);
    }
}
