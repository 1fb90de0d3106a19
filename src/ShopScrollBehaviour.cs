/*
 * Reacts to the shop carousel. Pressing plays a whoosh and hides the shops screen's arrows, and
 * releasing plays another and shows them. Center reads the child that UICenterOnChild settled on
 * and sets the current shop by which shop-screen component that child carries.
 */
using UnityEngine;

public class ShopScrollBehaviour : MonoBehaviour {


    public UICenterOnChild centerOnChild;
    public GameObject centeredObject;

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            AudioManager.Instance.PlaySound("77936__sampleauthor__ropeswoosh-1-ICONIN");
           ScreenManager.Instance.shopsScreen.HideArrows();
        }
        else
        {
            AudioManager.Instance.PlaySound("77936__sampleauthor__ropeswoosh-1-ICONOUT");
           ScreenManager.Instance.shopsScreen.ShowArrows();
        }
       
    }

	public void Center()
	{
        centeredObject = centerOnChild.centeredObject;
        if (centeredObject.GetComponent<PowerUpShopScreen>()!=null)
        {
            // Only the power-up shop is skipped while the shops screen's silence flag is set;
            // energy and gold are always set.
            if (!ScreenManager.Instance.shopsScreen.silence)
            {
              ScreenManager.Instance.shopsScreen.SetCurrentShop(ShopsScreen.shopNames.powerUp);
            }
        }
        else if (centeredObject.GetComponent<EnergyShopScreen>() != null)
        {
            ScreenManager.Instance.shopsScreen.SetCurrentShop(ShopsScreen.shopNames.energy);
        }
        else if (centeredObject.GetComponent<GoldShopScreen>() != null)
        {
            // A child with none of the three components leaves the current shop unchanged.
            ScreenManager.Instance.shopsScreen.SetCurrentShop(ShopsScreen.shopNames.gold);
        }
        
   
	}

}
