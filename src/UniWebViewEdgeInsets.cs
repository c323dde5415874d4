/*
 * Holds four integer insets and compares them by value, so separately built insets with equal
 * sides are equal.
 */
using UnityEngine;

/// <summary>
/// UniWebView Edge insets. Used to set the edge inset size of your web view.
/// </summary>
[System.Serializable]
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    #region Equal check

    public override int GetHashCode()
    {
        // Hashes the sum of the sides, so (1,2,3,4) and (4,3,2,1) share hash 10, yet Equals tells
        // them apart.
        return (top + left + bottom + right).GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // An object of another type, a subclass included, is never equal.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        var inset1 = (UniWebViewEdgeInsets)this;
        var inset2 = (UniWebViewEdgeInsets)obj;

        return inset1.top == inset2.top && inset1.left == inset2.left && inset1.bottom == inset2.bottom && inset1.right == inset2.right;
    }

    public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
    {
        // object.Equals gives true for two nulls and false for one null before using the override.
        return object.Equals(inset1, inset2);
    }

    public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
    {
        return !object.Equals(inset1, inset2);
    }

    #endregion

}
