/*
 * Drives a five-star rating dialog: pressing a star lights that many stars and opens either a
 * feedback mail or a store page, and disabling the dialog turns all stars off again. The feedback
 * address is looked up from the application's company name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateAs : MonoBehaviour
{
    public GameObject[] starsOn;
    public GameObject[] starsOff;

    string email="publisher08@feedback.example";

    /// <summary>
    /// Both star arrays are indexed 0 to 4, so each needs at least five entries.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < 5; i++)
        {
            starsOn[i].SetActive(false);
            starsOff[i].SetActive(true);
        }
    }

    void Awake()
    {
        email = GetEmail();
    }

    string GetEmail()
    {
        // Lowercasing and trimming make the match ignore case and surrounding spaces; any name
        // outside the list gives an empty result.
        string result = Application.companyName.ToLower().Trim();

        switch (result)
        {
            case "dorsatix":
                result = "publisher01@feedback.example";
                break;
            case "talnedex":
                result = "publisher02@feedback.example";
                break;
            case "talnelor":
                result = "publisher03@feedback.example";
                break;
            case "dalbevex":
                result = "publisher04@feedback.example";
                break;
            case "fensazo":
                result = "publisher05@feedback.example";
                break;
            case "zendevex":
                result = "publisher06@feedback.example";
                break;
            case "briberio":
                result = "publisher07@feedback.example";
                break;
            case "lanridor":
                result = "publisher08@feedback.example";
                break;
            case "norrotec":
                result = "publisher09@feedback.example";
                break;
            case "fenvivo":
                result = "publisher10@feedback.example";
                break;
            case "valdatix":
                result = "publisher11@feedback.example";
                break;
            case "galnonor":
                result = "publisher12@feedback.example";
                break;
            case "torsavia":
                result = "publisher13@feedback.example";
                break;
            case "branotor":
                result = "publisher14@feedback.example";
                break;
            case "ixsaro":
                result = "publisher15@feedback.example";
                break;            
            case "melleto":
                result = "publisher16@feedback.example";
                break;
            case "calrolor":
                result = "publisher17@feedback.example";
                break;
            default:
                result = string.Empty;
                break;
        }
        return result;
    }

    /// <summary>
    /// Stars below n light and the rest go dark, so n must be 0 to 5; for n = 3, stars 0–2 light
    /// and 3–4 go dark.
    /// </summary>
    public void RateAsButton(int n)
    {
        for (int i=0;i<n;i++)
        {
            starsOn[i].SetActive(true);
            starsOff[i].SetActive(false);
        }
        for (int i = n; i < 5; i++)
        {
            starsOn[i].SetActive(false);
            starsOff[i].SetActive(true);
        }
        // One exact, case-sensitive company name always opens a web store link; otherwise ratings
        // under 4 open a mail with the rating in its body, and 4 or 5 open the market page for
        // this bundle.
        if (Application.companyName != "ValnoNix")
        {
            if (n < 4)
            {
                Application.OpenURL("mailto:" + GetEmail() + "?subject=" + Application.productName + "&body=I rate this game at " + n);
            }
            else
            {
                Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
            }
        }
        else
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p="+Application.bundleIdentifier);
        }
    }
}
