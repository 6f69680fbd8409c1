/*
 * Runs the vehicle selection screen. The arrow buttons move vehicleIndex through the parallel
 * arrays Cars, specs and prices, and only one car and its specs are shown at a time. In
 * PlayerPrefs, "car"+index holds ownership (1 owned, 0 locked), "TotalEarning" holds the balance
 * and "PurchaseCar" marks a full unlock. CheckLocks runs after every move. Next moves on to Level,
 * and Back returns to Menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VehicleScript : MonoBehaviour
{
    public GameObject Menu;
    public GameObject Vehicle;
    public GameObject Vehicle_Script;
    public GameObject Level;
    public GameObject Loading;
    public GameObject[] Arrows;
    public GameObject[] Cars;
    public GameObject[] specs;
    public int[] prices;
    /// <summary>
    /// This is a 0-based index shared by all three arrays. OnEnable resets it, and the arrow
    /// handlers keep it within 0..5.
    /// </summary>
    int vehicleIndex = 0;
    public Text Earning;
    public Text Cash;
    public GameObject lockedImage;
    public GameObject BuyPannel;
    public GameObject Unlock;
    public GameObject buyButton;
    public GameObject unlockAllCarHelpers;
    public GameObject purchaseDone;
    public GameObject purchasefail;
    private void OnEnable()
    {
        // GetInt reads a missing key as 0, so the unlock-all offer shows until PurchaseCar becomes
        // 1.
        if(PlayerPrefs.GetInt("PurchaseCar") == 0)
        {
            unlockAllCarHelpers.SetActive(true);
        }
        if(PlayerPrefs.GetInt("PurchaseCar") == 1)
        {
            unlockAllCarHelpers.SetActive(false);
            lockedImage.SetActive(false);
            buyButton.SetActive(false);
        }
        // Each time the panel opens, the selection resets to the first car, with its arrows, lock
        // and price. SlectedVehicle is 1-based, so index 0 is stored as 1.
        PlayerPrefs.SetInt("SlectedVehicle", 1);
        Arrows[0].SetActive(true);
        Arrows[1].SetActive(false);
        Deactivateall();
        Earning.text = PlayerPrefs.GetInt("TotalEarning").ToString() + "$";
        vehicleIndex = 0;
        specs[vehicleIndex].SetActive(true);
        Cars[vehicleIndex].SetActive(true);
        // The first car is always marked as owned.
        PlayerPrefs.SetInt("car" + vehicleIndex, 1);
        CheckLocks();
        Cash.text = prices[vehicleIndex].ToString() + "$";
    }

    public void PurchaseSuccessful()
    {
        // Marks every car in Cars as owned. The PurchaseCar flag makes later OnEnable calls hide
        // the offer.
        PlayerPrefs.SetInt("PurchaseCar", 1);
        for(int i=0; i < Cars.Length; i++)
        {
            PlayerPrefs.SetInt("car" + i, 1);
        }
        lockedImage.SetActive(false);
        purchaseDone.SetActive(true);
        buyButton.SetActive(false);
        unlockAllCarHelpers.SetActive(false);
    }
    public void PurchaseUnSuccessful()
    {
        purchasefail.SetActive(true);
    }
    void Deactivateall()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].SetActive(false);
            specs[i].SetActive(false);
        }
    }
    public void LeftButtonFun()
    {
        Deactivateall();
        // The index stops at 0. Arrows[1] is hidden only at index 0. For example, pressing left at
        // index 1 gives index 0 and hides it.
        if (vehicleIndex > 0)
        {
            vehicleIndex--;
        }
        Cars[vehicleIndex].SetActive(true);
        specs[vehicleIndex].SetActive(true);
        CheckLocks();
        Cash.text = prices[vehicleIndex].ToString() + "$";


        if (vehicleIndex == 0)
        {
            Arrows[0].SetActive(true);
            Arrows[1].SetActive(false);
        }
        else
        {
            Arrows[0].SetActive(true);
            Arrows[1].SetActive(true);
        }
    }

    public void RightButtonFun()
    {
        Deactivateall();
        // The upper bound is fixed at 5, so each array needs at least six entries. Arrows[0] is
        // hidden only at index 5.
        if (vehicleIndex < 5)
        {
            vehicleIndex++;
        }
        Cars[vehicleIndex].SetActive(true);
        specs[vehicleIndex].SetActive(true);
        CheckLocks();
        Cash.text = prices[vehicleIndex].ToString() + "$";

        if (vehicleIndex == 5)
        {
            Arrows[1].SetActive(true);
            Arrows[0].SetActive(false);
        }
        else
        {
            Arrows[1].SetActive(true);
            Arrows[0].SetActive(true);
        }
    }

    void CheckLocks()
    {
        // Any car that was never bought or granted reads as 0 and counts as locked.
        if (PlayerPrefs.GetInt("car" + vehicleIndex) == 0)
        {
            buyButton.SetActive(true);
            lockedImage.SetActive(true);
        }
        else
        {
            lockedImage.SetActive(false);
            buyButton.SetActive(false);
        }            
    }
    public void NO()
    {
        Unlock.SetActive(false);
    }
    public void Yes()
    {
        // The prompt closes whether or not the purchase succeeded. A failed purchase opens
        // BuyPannel instead.
        BuyButton();
        Unlock.SetActive(false);
    }
    public void BuyButton()
    {
        // Example: with a TotalEarning of 5000 and a locked car priced 3000, the balance drops to
        // 2000 and the car becomes owned. With a balance of 2000 the purchase fails, and so does
        // buying an already owned car, so BuyPannel opens.
        if (PlayerPrefs.GetInt("car" + vehicleIndex) == 0 && PlayerPrefs.GetInt("TotalEarning") >= prices[vehicleIndex])
        {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - prices[vehicleIndex]);
            PlayerPrefs.SetInt("car" + vehicleIndex, 1);
            Earning.text = PlayerPrefs.GetInt("TotalEarning").ToString() + "$";
            lockedImage.SetActive(false);
            buyButton.SetActive(false);
        }
        else
        {
            BuyPannel.SetActive(true);
        }
    }
    public void Back()
    {
        Deactivateall();
        Loading.SetActive(true);
        StartCoroutine(BackWait());
    }
    public void OK()
    {
        BuyPannel.SetActive(false);
    }
    IEnumerator BackWait()
    {
        AdmobScript.instance.ShowInterstital();
        yield return new WaitForSeconds(1.5f);
        Menu.SetActive(true);
        Vehicle.SetActive(false);
        Loading.SetActive(false);
        Vehicle_Script.SetActive(false);
        StopCoroutine(BackWait());
    }
    public void Next()
    {
        // The interstitial is requested on every press, even when the car is locked and only the
        // Unlock prompt opens.
        AdmobScript.instance.ShowInterstital();
        if (PlayerPrefs.GetInt("car" + vehicleIndex) == 1)
        {
            PlayerPrefs.SetInt("SlectedVehicle", vehicleIndex+1);
            Deactivateall();
            Loading.SetActive(true);
            StartCoroutine(NextWait());
        }
        else
        {
            Unlock.SetActive(true);
        }
    }

    IEnumerator NextWait()
    {
        yield return new WaitForSeconds(1.5f);
        Level.SetActive(true);
        Vehicle.SetActive(false);
        Loading.SetActive(false);
        Vehicle_Script.SetActive(false);
        StopCoroutine(NextWait());
    }

    public void DisablePurchaseDialogue()
    {
        // Closes whichever result dialogue is open. If purchaseDone is inactive, purchasefail is
        // the one closed.
        if(purchaseDone.activeInHierarchy)
        {
            purchaseDone.SetActive(false);
        }
        else
        {
            purchasefail.SetActive(false);
        }
    }
}
