using UnityEngine;
using UnityEngine.UI;

namespace globalData
{
    /// <summary>
    /// Shared static state for the whole scene; instalujDane.Start fills most fields, so none of
    /// these references can be used before that Start has run.
    /// </summary>
    public class dane
    {
        public static AudioSource glowneZrodloDzwieku;
        public static AudioClip[] wszystkieDzwieki;
        public static string nazwaAktualnejBroni;
        public static Animator animatorGlownejPostaci;
        public static instalujDane gameCtrl;
        public static ParticleSystem efektBroni;
        public static GameObject postacGlowna;
        public static int hpWartosc;
        public static int monetyWartosc;
        public static Text hp;
        public static Text monety;
        public static Animator efektKrwi;
        public static Animator koniecGryAnim;
        public static Button buyAmmoBtn;
        public static Text buyText;
        public static Text cenaAmmoText;
        public static Text ammoCount;
        public static int ilePotrzebujeMonetDoKupna;
        public static string nazwaNabojuDoKupna;
        public static int maxIloscZolnierzy;
        public static int maxIloscZombie;
        public static int maxIloscPolicji;
        public static int maxIloscTerrorystow;
        public static int maxIloscCzolgow;
        public static int maxIloscHelikopterow;
        public static int maxIloscBombowcow;
        public static int maxIloscWyrzutni;
        public static int aktualnaIloscZolnierzy;
        public static int aktualnaIloscZombie;
        public static int aktualnaIloscPolicji;
        public static int aktualnaIloscTerrorystow;
        public static int aktualnaIloscCzolgow;
        public static int aktualnaIloscHelikopterow;
        public static int aktualnaIloscBombowcow;
        public static int aktualnaIloscWyrzutni;
        public static int liczbaPunktow;
        public static poziomy funkcjaPoziomow;
        public static GameObject przeciaganyObiekt;
        public static bool moznaPrzeciagac;
        public static Transform tabelaItemow;
        public static Transform tabelaItemow2;
        public static Transform tabelaItemowDolna;
        public static float ponizejPowierzchni;
        public static GameObject stworzonyItem;
        public static GameObject obrotItemu;
        public static loadDataItemu ldi;

        /// <summary>
        /// Metoda odejmuje ilość życia dla gracza.
        /// </summary>
        /// <param name="wartosc">Wartość, która ma zostać odebrana lub dodana.</param>
        public static void hpGracza(int wartosc)
        {
            // A negative value removes health; the blood effect below plays on any call, including
            // a positive value.
            hpWartosc += wartosc;

            efektKrwi.Play("efektKrwiGraczaAnim");

            // Zero or below ends the game: movement is disabled, the game UI is hidden, and the
            // label is forced to "0 HP" instead of showing a negative number.
            if (hpWartosc <= 0)
            {
                mainCharacterCtrl mcc = postacGlowna.GetComponent<mainCharacterCtrl>();

                //W momencie jak gracz ma 0 życia skrypt gracza jest wyłączany.
                mcc.cameraDie.SetActive(true);
                mcc.UIGry.SetActive(false);
                mcc.enabled = false;
                hp.text = "0 HP";

                animatorGlownejPostaci.Play("die_anim");

                koniecGryAnim.Play("sciemniaObraz");
                // Returning here skips the hit sound and the normal label update, so a dead player
                // never hears the damage sound.
                gameCtrl.koniecGryLvl(); //Po 2 sekundach zostaje załadowana scena, która odpowiada za reset poziomu.
                return;
            }

            gameCtrl.wlaczDzwiek(9);
            hp.text = hpWartosc.ToString() + " HP";
        }

        /// <summary>
        /// Metoda dodaje monety dla gracza.
        /// </summary>
        /// <param name="wartosc">Wartość, która ma zostać dodana.</param>
        public static void kolekcjaMonet(int wartosc)
        {
            // The total is saved on every change so the coin count carries over scene reloads and
            // restarts.
            monetyWartosc += wartosc;
            monety.text = "x" + monetyWartosc.ToString();
            PlayerPrefs.SetInt("monety", monetyWartosc);
        }

        /// <summary>
        /// Stores the price for odejmnijMonety and checks it against the saved coin count, which
        /// monetyWartosc always equals.
        /// </summary>
        public static void sprawdzCzyMamMonety(int monety)
        {
            ilePotrzebujeMonetDoKupna = monety;
            cenaAmmoText.text = "x" + monety;

            int i = PlayerPrefs.GetInt("monety");

            //Jeżeli gracz nie ma wiele monet to przycisk do kupienia amunicji zmienia interaktywność, oraz zmienia się napis.
            if (i < monety)
            {
                buyAmmoBtn.interactable = false;
                buyText.text = "NO\nCASH";
            }
            else
            {
                buyAmmoBtn.interactable = true;
                buyText.text = "BUY";
            }
        }

        /// <summary>
        /// Gdy przycisk zostanie kliknięty zostanie wykonana metoda do dodania amunicji dla określonej broni.
        /// </summary>
        public static void kupAmmo()
        {
            // A purchase overwrites the saved ammo with the same starting amounts instalujDane
            // gives on first run; it does not add to them.
            if (nazwaNabojuDoKupna == "pistolet")
            {
                PlayerPrefs.SetInt("ammoPistolet_m", 20);
                PlayerPrefs.SetInt("ammoPistolet_k", 80);
            }
            else if (nazwaNabojuDoKupna == "shotgun")
            {
                PlayerPrefs.SetInt("ammoShotgun_m", 7);
                PlayerPrefs.SetInt("ammoShotgun_k", 98);
            }
            else if (nazwaNabojuDoKupna == "m16")
            {
                PlayerPrefs.SetInt("ammoM16_m", 30);
                PlayerPrefs.SetInt("ammoM16_k", 90);
            }
            else if (nazwaNabojuDoKupna == "minigun")
            {
                PlayerPrefs.SetInt("ammoMinigun_m", 100);
                PlayerPrefs.SetInt("ammoMinigun_k", 100);
            }
            else if (nazwaNabojuDoKupna == "tesla")
                PlayerPrefs.SetInt("ammoTesla_m", 100);
            else if (nazwaNabojuDoKupna == "trucizna")
                PlayerPrefs.SetInt("ammoTrucizna_m", 100);
            else if (nazwaNabojuDoKupna == "miotacz")
                PlayerPrefs.SetInt("ammoMiotacz_m", 10);
            else if (nazwaNabojuDoKupna == "noz")
                PlayerPrefs.SetInt("ammoNoz_m", 10);
            else if (nazwaNabojuDoKupna == "koktajl")
                PlayerPrefs.SetInt("ammoKoktajl_m", 100);
            else if (nazwaNabojuDoKupna == "c4")
                PlayerPrefs.SetInt("ammoC4_m", 100);
            else if (nazwaNabojuDoKupna == "granat")
                PlayerPrefs.SetInt("ammoGranat_m", 100);
            else if (nazwaNabojuDoKupna == "bazooka")
                PlayerPrefs.SetInt("ammoBazooka_m", 100);
            else //dlon, topor, pila oraz katana
                return;

            // Coins are taken only for the weapons listed above; melee weapons return earlier and
            // cost nothing.
            odejmnijMonety();
            // Re-selecting the weapon refreshes the ammo label with the new values.
            gameCtrl.ustawBron(nazwaNabojuDoKupna);
        }

        /// <summary>
        /// Lowers the saved value and monetyWartosc alike, so a later kolekcjaMonet adds to the
        /// right total; the price must be set by sprawdzCzyMamMonety first.
        /// </summary>
        public static void odejmnijMonety()
        {
            int i = PlayerPrefs.GetInt("monety");
            i -= ilePotrzebujeMonetDoKupna;
            monetyWartosc = i;
            PlayerPrefs.SetInt("monety", i);
            monety.text = "x" + i.ToString();
        }
    }
}
