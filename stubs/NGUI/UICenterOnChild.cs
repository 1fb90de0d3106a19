// Stand-in for NGUI's UICenterOnChild: CenterOn moves the scroll view (this object's parent) at
// once so the target stands at the view's centre and sets centeredObject; on enable it centres on
// the nearest child. The centre is where the scroll view stood when first centred.
// Also NGUI's UIScrollView, which src only names as a field type: an empty component.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;
    bool mHasCentre;
    Vector3 mCentre;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    Transform View
    {
        get { return transform.parent != null ? transform.parent : transform; }
    }

    Vector3 Centre()
    {
        if (!mHasCentre)
        {
            mHasCentre = true;
            mCentre = View.position;
        }
        return mCentre;
    }

    // Centres on the active child nearest the view's centre.
    protected void OnEnable()
    {
        Vector3 centre = Centre();
        Transform nearest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            Vector3 d = child.position - centre;
            float dist = d.x * d.x + d.y * d.y;
            if (dist < best)
            {
                best = dist;
                nearest = child;
            }
        }
        if (nearest != null) CenterOn(nearest);
    }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        Vector3 offset = Centre() - target.position;
        Transform view = View;
        view.position = view.position + new Vector3(offset.x, offset.y, 0f);
        mCenteredObject = target.gameObject;
    }
}

public class UIScrollView : MonoBehaviour
{
}
