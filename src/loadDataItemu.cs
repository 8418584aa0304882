using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The item's tag, not its name, forms the count key, so the tag must match the prefab name used in
/// instalujDane.
/// </summary>
public class loadDataItemu : MonoBehaviour {

    //Odczytuje dane z obiektu, następnie zapisuje je do "PlayerPrefs".

    public Text txt;

    private void Start()
    {
        int i = PlayerPrefs.GetInt(transform.tag + "_count");
        txt.text = i.ToString();
    }

    /// <summary>
    /// Metoda odpowiada za aktualizację ilości obiektów.
    /// Odczytuję je z "PlayerPrefs" zmniejszam o 1 i zapisuję do "PlayerPrefs".
    /// </summary>
    public void aktualnij()
    {
        // No lower limit: at 0 the saved count becomes -1.
        int i = PlayerPrefs.GetInt(transform.tag + "_count") - 1;
        PlayerPrefs.SetInt(transform.tag + "_count",i);
        txt.text = i.ToString();
    }
}
