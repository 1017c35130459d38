using UnityEngine;

public class CheckIABValidate : MonoBehaviour
{
    public mainmngr mymenu;
    public GameObject retry_btn;
    int nmbuy;

    // Store indices in the order of mainmngr.check_buy and chkghofl.
    string[] products = { "majidi", "karimi", "messi", "ronaldo" };

    public void buy(int nm)
    {
        nmbuy = nm;
        retry_btn.SetActive(false);
        BazaarBilling.purchase(products[nm], purchased, failed);
    }

    // The retry button asks again for the same character.
    public void retry()
    {
        buy(nmbuy);
    }

    void purchased(string product)
    {
        PlayerPrefs.SetInt(product, 1);
        mymenu.check_buy();
        mymenu.chkghofl();
        mymenu.show_msg("Purchase complete: " + product);
    }

    void failed(string why)
    {
        mymenu.show_msg("Purchase not completed: " + why);
        retry_btn.SetActive(true);
    }
}
