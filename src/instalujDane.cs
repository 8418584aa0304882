using System.Collections.Generic;
using UnityEngine;
using globalData;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Copies the scene references and level settings into the static dane class and seeds saved data
/// on the first run.
/// </summary>
public class instalujDane : MonoBehaviour {

    //Instaluje dane dla statycznej klasy "dane".

    public AudioSource zrodloDzwieku;
    public AudioClip[] wszystkieDzwieki;
    public GameObject tabelaWyboruBroni;
    public GameObject tabelaSklepu;
    public Transform wszystkieBronieGracza;
    public Animator animatorGlownejPostaci;
    public GameObject postacGlowna;
    public Text hp;
    public Text monety;
    public Button buyAmmoBtn;
    public Text buyAmmoTxt;
    public Text cenaAmmoText;
    public Text ammoCount;
    public Image ammoImg;
    public Sprite[] ammoSprite;
    public Animator efektKrwiAnim;
    public Animator koniecGry;
    public Transform tabelaItemow1; //Pierwsza tabela z przesuwaniem 
    public Transform tabelaItemow2; //Druga tabela z przesuwaniem
    public Transform tabelaItemow3;
    public Transform tabelaItemowDolna; //Tabela poniżej.
    GameObject[] zaladowaneItemy;

    //Lista wszystkich obiektów które załadowało w folderze "Resources".
    public List<GameObject> itemy = new List<GameObject>();

    [Header("Ustawienia ile max postaci może pojawić się na planszy w jednym czasie.")]
    public int maxIloscMCSkins = 5;
    public int maxIloscCzolgow = 5;
    public int maxIloscHelikopterow = 5;
    public int maxIloscBombowcow = 5;
    public int maxIloscWyrzutni = 5;

    [Header("Liczba pkt potrzebna do ukończenia tego poziomu")]
    public int liczbaPkt = 10; //Liczba pkt, którą trzeba będzie zebrać, aby przejść do następnego poziomu.

    [Header("Gdy gracz osiągnie wartość pozycji Y poniżej tej wartości, to nastąpi koniec gry.")]
    public float ponizejPowierchni=-10f;

    void Start()
    {
        // Health is reset to 500 and the enemy counters to zero each time a scene loads, because
        // static fields survive scene changes.
        dane.nazwaAktualnejBroni = null;
        dane.hpWartosc = 500;
        dane.animatorGlownejPostaci = animatorGlownejPostaci;
        dane.glowneZrodloDzwieku = zrodloDzwieku;
        dane.postacGlowna = postacGlowna;
        dane.hp = hp;
        dane.monety = monety;
        dane.gameCtrl = this;
        dane.buyAmmoBtn = buyAmmoBtn;
        dane.buyText = buyAmmoTxt;
        dane.cenaAmmoText = cenaAmmoText;
        dane.ammoCount = ammoCount;
        dane.efektKrwi = efektKrwiAnim;
        dane.koniecGryAnim = koniecGry;
        dane.tabelaItemow = tabelaItemow1;
        dane.tabelaItemow2 = tabelaItemow2;
        dane.tabelaItemowDolna = tabelaItemowDolna;
        // The zombie limit comes from maxIloscMCSkins; soldier, police and terrorist limits are
        // not set here.
        dane.maxIloscZombie = maxIloscMCSkins;
        dane.maxIloscCzolgow = maxIloscCzolgow;
        dane.maxIloscHelikopterow = maxIloscHelikopterow;
        dane.maxIloscBombowcow = maxIloscBombowcow;
        dane.maxIloscWyrzutni = maxIloscWyrzutni;
        dane.aktualnaIloscZolnierzy = 0;
        dane.aktualnaIloscZombie = 0;
        dane.aktualnaIloscPolicji = 0;
        dane.aktualnaIloscTerrorystow = 0;
        dane.aktualnaIloscCzolgow = 0;
        dane.aktualnaIloscHelikopterow = 0;
        dane.aktualnaIloscBombowcow = 0;
        dane.aktualnaIloscWyrzutni = 0;
        dane.ponizejPowierzchni = ponizejPowierchni;
        dane.moznaPrzeciagac = true;

        //Jeżeli gracz nie urodził się w tej grze to ustawia mu jakieś monety.
        if (PlayerPrefs.HasKey("monety"))
        {
            dane.monetyWartosc = PlayerPrefs.GetInt("monety");
            dane.monety.text = "x" + dane.monetyWartosc.ToString();
        }
        else
        {
            PlayerPrefs.SetInt("monety", 1000);
            dane.monetyWartosc = PlayerPrefs.GetInt("monety");
            dane.monety.text = "x" + dane.monetyWartosc.ToString();

            PlayerPrefs.SetInt("ammoPistolet_m", 20);
            PlayerPrefs.SetInt("ammoPistolet_k", 80);
            PlayerPrefs.SetInt("ammoShotgun_m", 7);
            PlayerPrefs.SetInt("ammoShotgun_k", 98);
            PlayerPrefs.SetInt("ammoM16_m", 30);
            PlayerPrefs.SetInt("ammoM16_k", 90);
            PlayerPrefs.SetInt("ammoMinigun_m", 100);
            PlayerPrefs.SetInt("ammoMinigun_k", 100);
            PlayerPrefs.SetInt("ammoTesla_m", 100);
            PlayerPrefs.SetInt("ammoTrucizna_m", 100);
            PlayerPrefs.SetInt("ammoMiotacz_m", 10);
            PlayerPrefs.SetInt("ammoNoz_m", 10);
            PlayerPrefs.SetInt("ammoKoktajl_m", 100);
            PlayerPrefs.SetInt("ammoC4_m", 100);
            PlayerPrefs.SetInt("ammoGranat_m", 100);
            PlayerPrefs.SetInt("ammoBazooka_m", 100);
        }

        // Every prefab in the Resources folder "szescianyDoTabeli" becomes one inventory item; its
        // name is its key in PlayerPrefs.
        zaladowaneItemy = Resources.LoadAll<GameObject>("szescianyDoTabeli");
        itemy.AddRange(zaladowaneItemy);

        //Pierwszy raz gdy gracz zrobi uruchomi grę liczba kostek umieszczona w tabelach z przesuwaniem zostanie ustawiona na 500.
        //Czyli gracz będzie mógł zaczerpnąć zasoby do zbudowania dzięki jego kostkom.
        if (!PlayerPrefs.HasKey("firstRun"))
        {
            foreach(GameObject it in itemy)
            {
                PlayerPrefs.SetInt(it.name + "_count", 500);
            }

            PlayerPrefs.SetInt("firstRun", 1);
        }

        //Załaduj dane obiektów:
        for (int i = 0; i < itemy.Count; i++)
        {
            // Only items with a saved count get a slot; prefabs added after the first run get no
            // key and so are never shown.
            if (PlayerPrefs.HasKey(itemy[i].name + "_count"))
            {
                //Ilocz ilość dostępnych obiektów odczytując dane gracza przy każdym uruchomieniu gry.
                GameObject it = Instantiate(itemy[i], Vector3.zero, Quaternion.identity) as GameObject;

                // Tags containing "klocek" go to the second table and everything else to the
                // first; if every slot is full, the copy stays at the origin with no parent.
                if(it.tag.Contains("klocek"))
                {
                    for (int j = 0; j < tabelaItemow2.childCount; j++)
                    {
                        //Zostaje znaleziony wolny slot, gdzie obiekt może być umieszczony.
                        if (tabelaItemow2.GetChild(j).GetChild(0).childCount == 0)
                        {
                            it.transform.SetParent(tabelaItemow2.GetChild(j).GetChild(0));
                            it.transform.localPosition = Vector3.zero;
                            it.transform.localScale = new Vector3(2, 2);
                            break;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < tabelaItemow1.childCount; j++)
                    {
                        //Zostaje znaleziony wolny slot, gdzie obiekt może być umieszczony.
                        if (tabelaItemow1.GetChild(j).GetChild(0).childCount == 0)
                        {
                            it.transform.SetParent(tabelaItemow1.GetChild(j).GetChild(0));
                            it.transform.localPosition = Vector3.zero;
                            it.transform.localScale = new Vector3(2, 2);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Metoda włącza dźwięk.
    /// </summary>
    /// <param name="cyfra">Numer index dźwięku umieszczoną w tablicy.</param>
    public void wlaczDzwiek(int cyfra)
    {
        // cyfra must be a valid index into wszystkieDzwieki; hpGracza relies on index 9.
        zrodloDzwieku.PlayOneShot(wszystkieDzwieki[cyfra],1);
    }

    /// <summary>
    /// Metoda wyłącza tabelę do wyboru broni.
    /// </summary>
    public void wylaczTabeleWyboruBroni()
    {
        // The table is hidden after 0.15 s instead of at once, so the click can finish before the
        // panel disappears.
        Invoke("wylaczTabeleWyboruBroni2", 0.15f);
    }

    void wylaczTabeleWyboruBroni2()
    {
        tabelaWyboruBroni.SetActive(false);
    }

    /// <summary>
    /// Metoda zatrzymuje dźwięk.
    /// </summary>
    public void zatrzymajDzwiek()
    {
        zrodloDzwieku.Stop();
    }

    /// <summary>
    /// Metoda odpowiada za sprawdzanie dostępności broni pewnego rodzaju, oraz aktualizację tekstu ile qmunicji dostanie gracz.
    /// </summary>
    /// <param name="bron">Nazwa broni która zostaje wybrana przez gracza.</param>
    public void ustawBron(string bron)
    {
        //Wyłączanie broni na początku.
        foreach (Transform bronie in wszystkieBronieGracza)
        {
            bronie.gameObject.SetActive(false);
        }

        dane.nazwaAktualnejBroni = bron;

        // The bare hand leaves all weapons hidden, and the previous ammo icon and text stay on
        // screen.
        if (bron == "dlon")
        {
            return;
        }
        else if (bron == "pistolet")
        {
            // The sprite indexes 0 to 14 follow the order of the branches below, so ammoSprite
            // must hold at least 15 entries in that order.
            ammoImg.sprite = ammoSprite[0];
            ammoCount.text = PlayerPrefs.GetInt("ammoPistolet_m").ToString() + "/" + PlayerPrefs.GetInt("ammoPistolet_k").ToString();
        }
        else if (bron == "shotgun")
        {
            ammoImg.sprite = ammoSprite[1];
            ammoCount.text = PlayerPrefs.GetInt("ammoShotgun_m").ToString()+"/"+ PlayerPrefs.GetInt("ammoShotgun_k").ToString();
        }
        else if (bron == "m16")
        {
            ammoImg.sprite = ammoSprite[2];
            ammoCount.text = PlayerPrefs.GetInt("ammoM16_m").ToString() + "/" + PlayerPrefs.GetInt("ammoM16_k").ToString();
        }
        else if(bron == "minigun")
        {
            ammoImg.sprite = ammoSprite[3];
            ammoCount.text = PlayerPrefs.GetInt("ammoMinigun_m").ToString() + "/" + PlayerPrefs.GetInt("ammoMinigun_k").ToString();
        }
        else if (bron == "tesla")
        {
            ammoImg.sprite = ammoSprite[4];
            ammoCount.text = PlayerPrefs.GetInt("ammoTesla_m").ToString();
        }
        else if (bron == "topor")
        {
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[5];
        }
        else if (bron == "trucizna")
        {
            ammoImg.sprite = ammoSprite[6];
            ammoCount.text = PlayerPrefs.GetInt("ammoTrucizna_m").ToString();
        }
        else if (bron == "miotacz")
        {
            ammoImg.sprite = ammoSprite[7];
            ammoCount.text = PlayerPrefs.GetInt("ammoMiotacz_m").ToString();
        }
        else if (bron == "noz")
        {
            ammoImg.sprite = ammoSprite[8];
            ammoCount.text = PlayerPrefs.GetInt("ammoNoz_m").ToString();
        }
        else if (bron == "pila")
        {
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[9];
        }
        else if (bron == "koktajl")
        {
            ammoImg.sprite = ammoSprite[10];
            ammoCount.text = PlayerPrefs.GetInt("ammoKoktajl_m").ToString();
        }
        else if (bron == "katana")
        {
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[11];
        }
        else if (bron == "c4")
        {
            ammoImg.sprite = ammoSprite[12];
            ammoCount.text = PlayerPrefs.GetInt("ammoC4_m").ToString();
        }
        else if (bron == "granat")
        {
            ammoImg.sprite = ammoSprite[13];
            ammoCount.text = PlayerPrefs.GetInt("ammoGranat_m").ToString();
        }
        else if(bron == "bazooka")
        {
            ammoImg.sprite = ammoSprite[14];
            ammoCount.text = PlayerPrefs.GetInt("ammoBazooka_m").ToString();
        }

        //Włączenie broni
        GameObject aktualnaBron = wszystkieBronieGracza.FindChild(bron).gameObject;
        aktualnaBron.SetActive(true);

        // The weapon's particle effect must be its first child; a weapon with no children has no
        // effect.
        if (aktualnaBron.transform.childCount != 0)
            dane.efektBroni = aktualnaBron.transform.GetChild(0).GetComponent<ParticleSystem>();
        else
            dane.efektBroni = null;
    }

    /// <summary>
    /// Metoda sprawdza czy gracz ma odpowiednią ilość monet.
    /// </summary>
    /// <param name="monety">Odpowiednia ilość monet.</param>
    public void sprawdzCzyGraczMaWystarczajacoDuzoMonet(int monety)
    {
        dane.sprawdzCzyMamMonety(monety);
    }

    /// <summary>
    /// Metoda ustala do której broni gracz takiego rodzaju chce kupić amunicję.
    /// </summary>
    /// <param name="nazwa">Nazwa broni.</param>
    public void amunicjeDoJakiejBroniChceKupic(string nazwa)
    {
        dane.nazwaNabojuDoKupna = nazwa;
    }

    /// <summary>
    /// Metoda kupuje amunicję dla wybranej broni.
    /// Wywołuję metodę z klasy dane.
    /// </summary>
    public void kupAmmo()
    {
        dane.kupAmmo();
    }

    /// <summary>
    /// Gdy gracz przegra grę za 2 sekundy będzie załadowana scena, która będzie odpowiadać za reset poziomu.
    /// </summary>
    public void koniecGryLvl()
    {
        // Leaves 2 seconds for the death and darkening animations before the reload.
        Invoke("resetujLvl", 2f);
    }

    /// <summary>
    /// Metoda odpowiada za ponowne załadowanie sceny.
    /// </summary>
    public void resetujLvl()
    {
        // Always loads build index 0, whatever the current level was.
        SceneManager.LoadScene(0);
    }
}
