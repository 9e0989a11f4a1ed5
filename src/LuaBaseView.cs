/*
 * Declares an empty BaseView subclass that adds no members of its own.
 */
using UnityEngine;

public class LuaBaseView : BaseView {
}
