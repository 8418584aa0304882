/*
 * Controls a single enemy in a Unity scene from spawn to removal. Start shows the weapon child
 * chosen in the inspector and adjusts the behaviour. Each frame, Update then either turns the
 * enemy in place, chases the player with the NavMeshAgent, or walks it back to its start point.
 * Firing is a repeating invoke of strzelajWGracza that strzelamWGracza requests every frame but
 * schedules only when none is pending, so its period stays fixed until something cancels it. The
 * damage methods store an amount in wartoscDoOdjeciaHp before zdrowie subtracts it, and death
 * lowers the matching counters in globalData.dane and in sp before the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one enemy: the detection trigger sets graczJestWObszarze, Update moves and aims,
/// strzelamWGracza schedules strzelajWGracza with InvokeRepeating, and the hit methods lower
/// mojeZdrowie until zdrowie starts removal.
/// </summary>
public class przeciwnikCtrl : MonoBehaviour {

	/*
	 * Scheda odpowiedzialna za logikę zachowania przeciwników.
	*/

	[Header ("----------SETUP------------")]

	public rodzajPrzeciwnika kimJestem; //wybór, co rozpatrujemy jako przeciwnika. Tylko wybór!

	[Tooltip ("Ważne tylko w przypadku człowieka.")]

	public bronPrzecwinika mojaBron; //Wybór broni, którą wyposażamy naszego przeciwnika. Tylko wybór!

	/// <summary>
	/// Used only with StojeIRzucamPrzedmiotami: Start shows the matching child, and
	/// rzucWGraczaPrzedmiotem picks the prefab index from this value.
	/// </summary>
	public rodzajRzucanejBroni mojaBronRzucana; //Wybór broni, którą rzuca przeciwnik. Tylko wybór!
	
	public zachowniePrzeciwnika mojeZachownie; //Wybór zachowania przeciwnika. Tylko wybór!


	/// <summary>
	/// Scales the forward vector passed to AddForce for the four thrown items, so 500 gives a push
	/// of 500 along mojPunktWyrzutu's forward. Bow and crossbow projectiles use a fixed 1000
	/// instead.
	/// </summary>
	public float silaRzucaniaPrzedmiotem = 500f; // Jak silnie ma być rzucany każdy rzucany przedmiot?

	/// <summary>
	/// Multiplied by Time.deltaTime to give the Slerp fraction in patrzNaGraczIStrzelaj. At 1 and
	/// 60 frames per second the enemy closes about 1.7 percent of the remaining angle each frame.
	/// </summary>
	[Tooltip ("Im więcej tym trudniej dla gracza. Przeciwnik szybciej się obraca.")]

	public float szybkoscObrotu = 1f;

	/// <summary>
	/// Checked only for humans in Start, where it switches tarcza on.
	/// </summary>
	public bool mamTarcze;

	public bool niszczeKlocki; // Jeśli zaznaczone, przeciwnik może niszczyć również klocki bez tagu "c_"

	/// <summary>
	/// Lowered only in zdrowie, and any value at or below zero starts death. With the defaults, ten
	/// pistol hits or one bazooka hit reach zero.
	/// </summary>
	public int mojeZdrowie = 100;

	/// <summary>
	/// Shared between the hit methods and zdrowie, with each hit writing its amount here first. A
	/// weapon name that no case matches leaves the previous value, which is zero before the first
	/// hit. A second hit inside the 0.6 second blood delay overwrites the amount the delayed call
	/// will subtract.
	/// </summary>
	private int wartoscDoOdjeciaHp; // Używana wewnętrznie, nie ruszać!
	/// <summary>
	/// Set by OnTriggerEnter and, for BiegneDoGraczaIStrzelamBezPrzerwy, by Start; cleared by
	/// OnTriggerExit and at death. Update reads it to choose between attacking and returning home.
	/// </summary>
	private bool graczJestWObszarze;
	
	/// <summary>
	/// Each value is picked by the string in globalData.dane.nazwaAktualnejBroni inside
	/// dostalZBroni or dostalZBroniRzucanej. miotaczInt is subtracted on every call with miotacz
	/// set.
	/// </summary>
	[Header ("---Ile HP, odbiera mi poszczególna broń? (na strzał)---")]

	public int pistolet = 10;

	public int shotgun = 25;

	public int m16 = 20;

	public int minigun = 30;

	public int tesla = 50;
	
	public int bazooka = 100;

	public int c4 = 100;

	public int granat = 100;

	public int katana = 40;

	public int koktajl = 20;

	public int miotaczInt = 5;

	public int pila = 50;

	public int topor = 50;

	public int trucizna = 30;

	public int noz = 20;


	[Header ("-----------INNE-----------")]

	public Animator mojAnimator;

	public Transform mojeBronie;

	/// <summary>
	/// Indices 0 to 3 hold the prefabs for Granat, Koktajl, C4 and Topor, in that order. Index 4
	/// holds the projectile used by Luk and Kusza.
	/// </summary>
	public GameObject[] mojeRzucaneBronie;

	public AudioSource mojeAudio;

	public Transform mojPunktWystrzalu; //Skąd ma zostać wysłany lot pocisku?

	public Transform mojPunktWyrzutu; //Skąd ma zostać wyrzucona broń?

	public GameObject efektKrwi; //Efekt przy trafieniu przeciwnika broni do zadawania obrażeń wręcz

	public GameObject efektPodpalenia; //Efekt przy trafieniu przeciwnika miotaczem i granatem

	public GameObject efektTrucizny;

	public SkinnedMeshRenderer mr; //Renderer mojej siatki

	/// <summary>
	/// Turned on to chase or to return home, and off after a hit or on arrival home. Reads of its
	/// path in Update and strzelamWGracza check enabled first.
	/// </summary>
	public NavMeshAgent nma;

	/// <summary>
	/// Destroyed in zdrowie at death, so this collider raises no further trigger events.
	/// </summary>
	public SphereCollider sphere; //Mój coll. (sphere)

	/// <summary>
	/// Prefab spawned by stworzRakiete for every kind of enemy other than Czlowiekiem.
	/// </summary>
	public GameObject rakieta; // moja rakieta (tylko, gdy jestem czołgiem/helikopterem)

	/// <summary>
	/// Made non-kinematic by dodajFizyke and kinematic again by resetujRb five seconds later; both
	/// do nothing when it is null.
	/// </summary>
	public Rigidbody rb; //Mój rigidbody

	/// <summary>
	/// Holds the active weapon child after Start and stays null for machines. Its name, not
	/// mojaBron, drives ray length, sound and fire rate, and it is destroyed at death.
	/// </summary>
	GameObject bron; //Ewentualna broń (jeśli ustawiona w edytorze, efekty)
	/// <summary>
	/// Field written by dostalZBroniRzucanej; dostalZBroni declares its own local variable of the
	/// same name instead.
	/// </summary>
	GameObject proxyEfekt; //Tutaj wpuszczane są losowe efekty, które mają zapłonąć na przeciwniku

	/// <summary>
	/// Muzzle particles, set only for Pistolet, Shotgun and M16. Restarted on each shot and stopped
	/// when the player leaves, on a hit and at death.
	/// </summary>
	ParticleSystem bronEfekt; //Efekty strzelania

	/// <summary>
	/// Written by dostalZBroni and read by efektKrwiPostaci, which may run 0.6 seconds later, so a
	/// newer hit moves the blood to the newer point.
	/// </summary>
	Vector3 punktTrafienia; //Używane tylko do efektu krwawienia

	/// <summary>
	/// Optional drop spawned five units above the enemy at death.
	/// </summary>
	public GameObject zloteKlocki;

	public GameObject tarcza;

	/// <summary>
	/// Spawn point whose aktualnaIloscJednostek is lowered by one when this enemy is removed.
	/// </summary>
	public spawnPoint sp;

	/// <summary>
	/// Captured once in Start. OnTriggerExit sends the agent here, and Update switches the agent
	/// off within five units of it.
	/// </summary>
	Vector3 mojaPierwotnaPozycja;

	/// <summary>
	/// True while the agent is within 8 units of its destination. Flipping it to true cancels the
	/// firing invoke once, so strzelamWGracza starts a fresh schedule on arrival.
	/// </summary>
	bool stojePrzyGraczu;


	[System.Serializable]
	
	public enum rodzajPrzeciwnika
	{
		Czlowiekiem,
		CzolgiemLubHelikopterem,
		WyrzutniaRakiet,
		Bombowcem
	};

	[System.Serializable]
	
	public enum bronPrzecwinika
	{
		Pistolet,
		Shotgun,
		M16,
		Luk,
		MieczSzeroki,
		Kusza,
		MieczWaski,
		Tasak,
		Kosa,
		NozDuzy,
		BronSredniowiecznaA,
		BronSredniowiecznaB
	};

	[System.Serializable]

	public enum rodzajRzucanejBroni
	{
		Granat,
		Koktajl,
		C4,
		Topor
	};

	[System.Serializable]

	public enum zachowniePrzeciwnika
	{
		StojeIStrzelam,
		BiegneDoGracza,
		BiegneDoGraczaIStrzelam,
		BiegneDoGraczaIStrzelamBezPrzerwy,
		StojeIRzucamPrzedmiotami
	};

	/// <summary>
	/// Runs once before any Update. It records the home position, shows the weapon or shield for
	/// humans and adjusts the behaviour for machines.
	/// </summary>
	void Start () {

		mojaPierwotnaPozycja = transform.position;

		if (kimJestem == rodzajPrzeciwnika.Czlowiekiem)
		{

			if (mamTarcze)
			{
				tarcza.SetActive (true);
			}

			// A thrower shows the matching item. Because bron then carries a non-gun name,
			// strzelamWGracza gives it the 0.967 second schedule.
			if (mojeZachownie == zachowniePrzeciwnika.StojeIRzucamPrzedmiotami)
			{
				switch (mojaBronRzucana) 
				{
					case rodzajRzucanejBroni.Granat:
						bron = mojeBronie.FindChild ("granat").gameObject;
						bron.SetActive (true);
					break;

					case rodzajRzucanejBroni.Koktajl:
						bron = mojeBronie.FindChild ("koktajl").gameObject;
						bron.SetActive (true);
					break;

					case rodzajRzucanejBroni.C4:
						bron = mojeBronie.FindChild ("c4").gameObject;
						bron.SetActive (true);
					break;

					case rodzajRzucanejBroni.Topor:
						bron = mojeBronie.FindChild ("topor").gameObject;
						bron.SetActive (true);
					break;
				}
			}

			else 
			{
				// Each child under mojeBronie must carry exactly the name given, and pistol, shotgun
				// and M16 need a ParticleSystem as their first child.
				switch (mojaBron) 
				{

					case bronPrzecwinika.Pistolet:
						bron = mojeBronie.FindChild ("pistolet").gameObject;
						bron.SetActive (true);
						bronEfekt = bron.transform.GetChild (0).GetComponent <ParticleSystem> ();
						break;

					case bronPrzecwinika.Shotgun:
						bron = mojeBronie.FindChild ("shotgun").gameObject;
						bron.SetActive (true);
						bronEfekt = bron.transform.GetChild (0).GetComponent <ParticleSystem> ();
						mojAnimator.SetBool ("shotgun", true);
						break;

					case bronPrzecwinika.M16:
						bron = mojeBronie.FindChild ("m16").gameObject;
						bron.SetActive (true);
						bronEfekt = bron.transform.GetChild (0).GetComponent <ParticleSystem> ();
						mojAnimator.SetBool ("m16", true);
						break;

					// Luk and Kusza reuse the "shotgun" animator flag set for the shotgun.
					case bronPrzecwinika.Luk:
						bron = mojeBronie.FindChild ("luk").gameObject;
						bron.SetActive (true);
						mojAnimator.SetBool ("shotgun", true);
						break;

					case bronPrzecwinika.MieczSzeroki:
						bron = mojeBronie.FindChild ("mieczSzeroki").gameObject;
						bron.SetActive (true);
						break;

					case bronPrzecwinika.Kusza:
						bron = mojeBronie.FindChild ("kusza").gameObject;
						bron.SetActive (true);
						mojAnimator.SetBool ("shotgun", true);
						break;

					case bronPrzecwinika.MieczWaski:
						bron = mojeBronie.FindChild ("mieczWaski").gameObject;
						bron.SetActive (true);
						break;

					case bronPrzecwinika.Tasak:
						bron = mojeBronie.FindChild ("tasak").gameObject;
						bron.SetActive (true);
						break;

					case bronPrzecwinika.Kosa:
						bron = mojeBronie.FindChild ("kosa").gameObject;
						bron.SetActive (true);
						break;

					case bronPrzecwinika.NozDuzy:
						bron = mojeBronie.FindChild ("nozDuzy").gameObject;
						bron.SetActive (true);
						break;

					case bronPrzecwinika.BronSredniowiecznaA:
						bron = mojeBronie.FindChild ("bronSredniowiecznaA").gameObject;
						bron.SetActive (true);
						break;

					case bronPrzecwinika.BronSredniowiecznaB:
						bron = mojeBronie.FindChild ("bronSredniowiecznaB").gameObject;
						bron.SetActive (true);
						break;
				}
			}
		}

		else if (kimJestem == rodzajPrzeciwnika.CzolgiemLubHelikopterem)
		{
			// A tank or helicopter set to BiegneDoGracza is switched to BiegneDoGraczaIStrzelam,
			// so Update uses the chase-and-fire branch instead of the branch that plays rzut_anim.
			if (mojeZachownie == zachowniePrzeciwnika.BiegneDoGracza)
			{
				mojeZachownie = zachowniePrzeciwnika.BiegneDoGraczaIStrzelam;
			}
		}

		else if (kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet)
		{
			// A launcher skips the always-chase setup below; Update aims it through the last
			// branch whenever graczJestWObszarze is false.
			return;
		}

		// For the non-stop chaser the player counts as in range from the first frame. The agent
		// starts and firing is scheduled at once, without waiting for the trigger.
		if (mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy)
		{
			graczJestWObszarze = true;
			nma.enabled = true;
			if (mojAnimator != null) 
			{
				mojAnimator.SetBool ("biegnie", true);
			}
			strzelamWGracza ();
		}
	}

	/// <summary>
	/// Only colliders tagged Player count. Standing behaviours just set the flag and Update turns
	/// them, while BiegneDoGracza and BiegneDoGraczaIStrzelam also switch the agent on so the chase
	/// can set destinations.
	/// </summary>
	void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player")
		{
			graczJestWObszarze = true;

			if (mojeZachownie == zachowniePrzeciwnika.BiegneDoGracza || mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelam)
			{
				nma.enabled = true;
				if (mojAnimator != null) 
				{
					mojAnimator.SetBool ("biegnie", true);
				}
			}
		}
	}

	/// <summary>
	/// Ignored for BiegneDoGraczaIStrzelamBezPrzerwy, so that enemy never stops chasing while
	/// alive. For the others it cancels the repeating shot and clears the shooting animation and
	/// muzzle effect.
	/// </summary>
	void OnTriggerExit (Collider coll)
	{
		if((coll.tag == "Player" && mojeZachownie != zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy))
		{
			graczJestWObszarze = false;
			CancelInvoke ("strzelajWGracza");
			if (mojAnimator != null)
			{
				mojAnimator.SetBool ("strzela", false);
			}
			if (bronEfekt != null)
			{
				bronEfekt.Stop ();
			}


			if (mojeZachownie != zachowniePrzeciwnika.StojeIStrzelam)
			{
				// Moving enemies walk back home, with the agent on again if a hit or its behaviour
				// left it off; Update turns the agent off once within 5 units of the start.
				nma.enabled = true;
				nma.SetDestination (mojaPierwotnaPozycja);
			}
		}
	}

	void Update () 
	{
		if (graczJestWObszarze)
		{
			if (mojeZachownie == zachowniePrzeciwnika.StojeIStrzelam || mojeZachownie == zachowniePrzeciwnika.StojeIRzucamPrzedmiotami) //stoje i strzelam itp.
			{
				patrzNaGraczIStrzelaj ();
			}

			else if (mojeZachownie == zachowniePrzeciwnika.BiegneDoGracza) //biegne i rzucam
			{

				// The agent stops 5 units short. The throw starts once the path has 6 units or
				// less left, one unit before that stop, and the per-frame strzelamWGracza call
				// schedules a repeat only when none is pending.
				nma.stoppingDistance = 5f;

				if (nma.enabled == true)
				{
					nma.SetDestination (globalData.dane.postacGlowna.transform.position);
				}

				if (nma.enabled == true && nma.hasPath && nma.remainingDistance <= 6f)
				{
					mojAnimator.Play ("rzut_anim"); 
					strzelamWGracza ();
				}
			}

			else if (mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelam || mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy) //biegne i strzelam
			{
				// Machines keep 20 units away, people 5.
				if (kimJestem != rodzajPrzeciwnika.Czlowiekiem) //jezeli nie jest czlowiekiem
				{
					nma.stoppingDistance = 20f;
				}

				else
				{
					nma.stoppingDistance = 5f;
				}

				if (nma.enabled == true)
				{
					nma.SetDestination (globalData.dane.postacGlowna.transform.position); //celowanie w cel
				}

				// Called every frame. strzelamWGracza switches between the running and shooting
				// animations by distance and schedules the repeating shot only when none is
				// pending.
				strzelamWGracza ();
			}
		}

		else if (nma.enabled == true) //ustawienie przeciwnika na miejsce z powrotem (pierwotna pozycja)
		{
			// Arrival check for the walk home: the agent stays on and the run animation keeps
			// playing until the enemy is within 5 units.
			if (Vector3.Distance (transform.position, mojaPierwotnaPozycja) <= 5f)
			{
				mojAnimator.SetBool ("biegnie", false);
				nma.enabled = false;
			}
		}

		else if (kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet)
		{
			patrzNaGraczIStrzelaj ();
		}
	}

	/// <summary>
	/// Performs one shot and runs from InvokeRepeating, so the time between calls is the period
	/// strzelamWGracza chose. Machines return after one rocket and bows spawn a projectile. Other
	/// weapons cast a ray, while throwers start the throw animation and a delayed
	/// rzucWGraczaPrzedmiotem.
	/// </summary>
	void strzelajWGracza () //logika strzelania w gracza
	{
		if (kimJestem == rodzajPrzeciwnika.CzolgiemLubHelikopterem || kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet || kimJestem == rodzajPrzeciwnika.Bombowcem)
		{
			if (kimJestem == rodzajPrzeciwnika.Bombowcem)
			{
				// A bomber drops a rocket only when its agent has 20 units or less left, and with
				// a force of 10, against 3000 for the other machines.
				if (nma.remainingDistance <= 20f)
				{
					stworzRakiete (10f);
				}
			}

			else
			{
				stworzRakiete (3000f);
			}
			
			return;
		}

		if (mojeZachownie != zachowniePrzeciwnika.StojeIRzucamPrzedmiotami)
		{
			if (mojaBron == bronPrzecwinika.Luk || mojaBron == bronPrzecwinika.Kusza ) //Luk/kusza
			{
				// The projectile comes from index 4, spawns at mojPunktWyrzutu, takes that point's
				// rotation and gets its forward times 1000 as force. obiektRzucany receives the
				// enemy flag and this enemy's collider.
				var lukPocisk = Instantiate (mojeRzucaneBronie [4], mojPunktWyrzutu.position, Quaternion.identity) as GameObject;
				var lukPociskSkrypt = lukPocisk.GetComponent <obiektRzucany> ();

				lukPocisk.transform.rotation = mojPunktWyrzutu.rotation;

				lukPociskSkrypt.rzucanyPrzezWroga = true;
				lukPociskSkrypt.collPrzeciwnika = gameObject.GetComponent <Collider> ();

				var rbLukPocisk = lukPocisk.GetComponent <Rigidbody> ();

				rbLukPocisk.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * 1000f));
			}

			else //Pozostala bron
			{
				RaycastHit hit;
				int dlugoscRaycastha;

				// A null weapon or any of the listed names gives a 4 unit reach, while other
				// weapons reach 1000 units. For example, a pistol hits a player 200 units ahead
				// but mieczSzeroki does not.
				if (bron == null || bron.name == "mieczSzeroki" || bron.name == "bronSredniowiecznaA" || bron.name == "bronSredniowiecznaB" || bron.name == "mieczWaski" || bron.name == "tasak" || bron.name == "kosa" || bron.name == "nozDuzy")
				{
					dlugoscRaycastha = 4;
				}

				else
				{
					dlugoscRaycastha = 1000;
				}

				// The ray starts at mojPunktWystrzalu but follows the body's forward, so turning
				// the body is what aims it. A miss leaves hit.collider null and skips the damage
				// block.
				Physics.Raycast (mojPunktWystrzalu.position, transform.TransformDirection (Vector3.forward), out hit, dlugoscRaycastha);

				if (bron != null)
				{
					if (bron.name == "pistolet")
					{
						mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [1], 1f);
					}

					else if (bron.name == "shotgun")
					{
						mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [2], 1f);
					}

					else if (bron.name == "m16")
					{
						mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [3], 1f);
					}
				}

				//odjecie mu hp lub zniszczenie szescianu/okna etc.

				if (hit.collider != null)
				{
					if (hit.collider.tag == "Player")
					{
						// The integer Random.Range excludes its upper bound, so the player loses 3
						// to 9 points per hit.
						var losoweHp = UnityEngine.Random.Range (3, 10);
						globalData.dane.hpGracza (-losoweHp);
					}

					else if (hit.collider.tag.Contains ("c_") || (niszczeKlocki && Resources.Load ("szescianyDoZebrania/" + hit.collider.tag) != null))
					{
						// The tag doubles as a prefab path under Resources/szescianyDoZebrania, so
						// every block tag needs a prefab of that name; without the "c_" tag only
						// such a prefab marks a block.
						Instantiate (Resources.Load ("szescianyDoZebrania/" + hit.collider.tag), hit.collider.transform.position, Quaternion.identity);

						// Tags containing x2, x3 or x4, and the three listed _obrot tags, remove
						// the parent object so every piece under it goes at once. Other blocks
						// remove only the hit object.
						if (hit.collider.tag.Contains ("x2") || hit.collider.tag == "c_drzwi1_obrot" || hit.collider.tag == "c_lodowka_obrot" || hit.collider.tag.Contains ("x4") || hit.collider.tag.Contains ("x3") || hit.collider.tag == "c_okno_wysokie_obrot")
						{
							Destroy(hit.collider.transform.parent.gameObject);
						}

						else
						{
							Destroy(hit.transform.gameObject);
						}
					}
				}

				// Stop then Play restarts the muzzle particles on every shot, even if the previous
				// burst is still running.
				if (bronEfekt != null)
				{
					bronEfekt.Stop ();
					bronEfekt.Play ();
				}
			}
		}
		
		else //zachowniePrzeciwnika.StojeIRzucamPrzedmiotami
		{
			// The throw animation starts only when not already in it, and the release follows
			// 0.967 seconds later. The IsInvoking check keeps repeated calls from queuing extra
			// throws.
			if (!(mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("rzut_anim")))
			{
				mojAnimator.Play ("rzut_anim");
			}

			if (!IsInvoking ("rzucWGraczaPrzedmiotem"))
			{
				Invoke ("rzucWGraczaPrzedmiotem", 0.967f); //Wykonuje metodę po antycypowanym czasie wystrzału broni
			}
		}
	}

	/// <summary>
	/// Granat to Topor read mojeRzucaneBronie indices 0 to 3; objects spawn at
	/// mojPunktWystrzalu but fly along mojPunktWyrzutu's forward.
	/// </summary>
	void rzucWGraczaPrzedmiotem()
	{
		// Each case spawns one item, marks it as thrown by an enemy and hands it this enemy's
		// collider before pushing it with silaRzucaniaPrzedmiotem.
		switch (mojaBronRzucana) 
		{
			case rodzajRzucanejBroni.Granat:
			{
				var granat = Instantiate (mojeRzucaneBronie [0], mojPunktWystrzalu.position, Quaternion.identity) as GameObject;
				var granatSkrypt = granat.GetComponent <obiektRzucany> ();

				granatSkrypt.rzucanyPrzezWroga = true;
				granatSkrypt.collPrzeciwnika = gameObject.GetComponent <Collider> ();

				var rbGranat = granat.GetComponent <Rigidbody> ();

				rbGranat.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
				break;
			}

			case rodzajRzucanejBroni.Koktajl:
			{
				var koktajl = Instantiate (mojeRzucaneBronie [1], mojPunktWystrzalu.position, Quaternion.identity) as GameObject;
				var koktajlSkrypt = koktajl.GetComponent <obiektRzucany> ();

				koktajlSkrypt.rzucanyPrzezWroga = true;
				koktajlSkrypt.collPrzeciwnika = gameObject.GetComponent <Collider> ();

				var rbKoktajl = koktajl.GetComponent <Rigidbody> ();

				rbKoktajl.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
				break;
			}

			case rodzajRzucanejBroni.C4:
			{
				var C4 = Instantiate (mojeRzucaneBronie [2], mojPunktWystrzalu.position, Quaternion.identity) as GameObject;
				var C4Skrypt = C4.GetComponent <obiektRzucany> ();

				C4Skrypt.rzucanyPrzezWroga = true;
				C4Skrypt.collPrzeciwnika = gameObject.GetComponent <Collider> ();

				var rbC4 = C4.GetComponent <Rigidbody> ();

				rbC4.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
				break;
			}

			case rodzajRzucanejBroni.Topor:
			{
				var topor = Instantiate (mojeRzucaneBronie [3], mojPunktWystrzalu.position, Quaternion.identity) as GameObject;
				var toporSkrypt = topor.GetComponent <obiektRzucany> ();

				toporSkrypt.rzucanyPrzezWroga = true;
				toporSkrypt.collPrzeciwnika = gameObject.GetComponent <Collider> ();

				var rbTopor = topor.GetComponent <Rigidbody> ();

				rbTopor.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
				break;
			}
		}
	}

	/// <summary>
	/// Called every frame for standing enemies and for launchers outside the area. It builds a
	/// yaw-only rotation from the current rotation's y and w parts, which for a rotation about the
	/// vertical axis alone equals the current rotation. It then blends that toward the full look
	/// rotation at the player and asks strzelamWGracza to keep the shot schedule alive.
	/// </summary>
	void patrzNaGraczIStrzelaj () 
	{
		Quaternion quaternionRotated = Quaternion.LookRotation (globalData.dane.postacGlowna.transform.position - transform.position);

		Quaternion flat = new Quaternion (0, transform.rotation.y, 0, transform.rotation.w);

		transform.rotation = Quaternion.Slerp(flat, quaternionRotated, szybkoscObrotu * Time.deltaTime);

		strzelamWGracza ();
	}

	/// <summary>
	/// Spawns rakieta at mojPunktWystrzalu with that point's rotation and pushes it along its
	/// forward times silaWystrzalu. The rocket is marked as fired by an enemy machine and receives
	/// this enemy's collider.
	/// </summary>
	void stworzRakiete (float silaWystrzalu)
	{
		var rakietaGO = Instantiate (rakieta, mojPunktWystrzalu.position, Quaternion.identity) as GameObject;
		rakietaGO.transform.rotation = mojPunktWystrzalu.rotation;

		obiektRzucany rakietaSkrypt = rakietaGO.GetComponent <obiektRzucany> ();
		rakietaSkrypt.rzucanyPrzezWroga = true;
		rakietaSkrypt.przezMaszyne = true; //specjalnie rozpatrywany model
		rakietaSkrypt.collPrzeciwnika = gameObject.GetComponent <Collider> ();

		Rigidbody rbRakieta = rakietaGO.GetComponent <Rigidbody> ();
		rbRakieta.AddForce (mojPunktWystrzalu.transform.TransformDirection (Vector3.forward) * silaWystrzalu);
	}

	/// <summary>
	/// Entry point for hits from held weapons. With opoznijEfektKrwi set, it stores the topor, pila
	/// or katana amount and defers blood and health loss by 0.6 seconds, returning before the sound
	/// and stun. Otherwise it applies them at once, or for miotacz subtracts miotaczInt and
	/// attaches a fire effect to trafionaPostac.
	/// </summary>
	public void dostalZBroni (Vector3 hitPoint, bool opoznijEfektKrwi, bool miotacz, GameObject trafionaPostac)
	{
		punktTrafienia = hitPoint; //Używane do efektu krwi przy trafieniu

		if (!miotacz)
		{
			if (opoznijEfektKrwi)
			{
				switch (globalData.dane.nazwaAktualnejBroni)
				{
					case "topor":
						wartoscDoOdjeciaHp = topor;
						break;

					case "pila":
						wartoscDoOdjeciaHp = pila;
						break;

					case "katana":
						wartoscDoOdjeciaHp = katana;
						break;
				}

				Invoke ("efektKrwiPostaci", 0.6f);

				return;
			}

			else
			{
				switch (globalData.dane.nazwaAktualnejBroni)
				{
					case "pistolet":
						wartoscDoOdjeciaHp = pistolet;
						break;

					case "shotgun":
						wartoscDoOdjeciaHp = shotgun;
						break;

					case "m16":
						wartoscDoOdjeciaHp = m16;
						break;

					case "minigun":
						wartoscDoOdjeciaHp = minigun;
						break;

					case "tesla":
						wartoscDoOdjeciaHp = tesla;
						break;
				}

				efektKrwiPostaci (); //Efekt gdy trafimy wroga bronia palna
			}
		}

		else //miotacz
		{
			wartoscDoOdjeciaHp = miotaczInt;

			zdrowie ();

			var proxyEfekt = Instantiate (efektPodpalenia, punktTrafienia, Quaternion.identity) as GameObject;
			proxyEfekt.transform.parent = trafionaPostac.transform;
		}

		// Machines play sound 11, people 9.
		if (kimJestem != rodzajPrzeciwnika.Czlowiekiem) //Nie - człowiek (maszyna)
		{
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [11], 1f);
		}

		else
		{
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [9], 1f);
		}
		
		if (bronEfekt != null)
		{
			bronEfekt.Stop ();
		}

		// StojeIStrzelam enemies keep their agent state, while for the others the agent stays off
		// for the second before dezorientuj.
		if (mojeZachownie != zachowniePrzeciwnika.StojeIStrzelam)
		{
			nma.enabled = false;
		}

		Invoke ("dezorientuj", 1f);
	}

	/// <summary>
	/// Ends the hit stun by turning the agent back on for moving behaviours and cancelling the shot
	/// schedule. The next per-frame strzelamWGracza call then rebuilds that schedule from its first
	/// delay.
	/// </summary>
	void dezorientuj()
	{
		if (mojeZachownie != zachowniePrzeciwnika.StojeIStrzelam)
		{
			nma.enabled = true;
		}
		CancelInvoke ("strzelajWGracza");
	}

	/// <summary>
	/// Spawns blood at punktTrafienia, restarts dostal_anim from time zero, applies the stored
	/// amount and plays the machine or human hit sound.
	/// </summary>
	void efektKrwiPostaci ()
	{
		Instantiate (efektKrwi, punktTrafienia, Quaternion.identity);

		if (mojAnimator != null)
		{
			mojAnimator.Play ("dostal_anim", 0, 0f);
		}
			
		zdrowie ();

		if (kimJestem != rodzajPrzeciwnika.Czlowiekiem) //Nie - człowiek
		{
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [11], 1f);
		}

		else
		{
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [9], 1f);
		}
	}

	/// <summary>
	/// Entry point for hits from thrown or explosive weapons, matched by
	/// globalData.dane.nazwaAktualnejBroni. Each case stores its amount and parents an effect to
	/// this enemy so it follows the body, and granat, c4 and bazooka also knock the body with
	/// dodajFizyke.
	/// </summary>
	public void dostalZBroniRzucanej ()
	{
		switch (globalData.dane.nazwaAktualnejBroni)
		{
			case "trucizna":
				wartoscDoOdjeciaHp = trucizna;
				proxyEfekt = Instantiate (efektTrucizny, transform.position, Quaternion.identity) as GameObject;
				proxyEfekt.transform.parent = transform;
			break;

			case "koktajl":
				wartoscDoOdjeciaHp = koktajl;
				proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity) as GameObject;
				proxyEfekt.transform.parent = transform;
			break;

			case "granat":
				wartoscDoOdjeciaHp = granat;
				proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity) as GameObject;
				proxyEfekt.transform.parent = transform;
				dodajFizyke ();
			break;

			case "c4":
				wartoscDoOdjeciaHp = c4;
				proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity) as GameObject;
				proxyEfekt.transform.parent = transform;
				dodajFizyke ();
			break;

			case "bazooka":
				wartoscDoOdjeciaHp = bazooka;
				proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity) as GameObject;
				proxyEfekt.transform.parent = transform;
				dodajFizyke ();
			break;

			case "noz":
				wartoscDoOdjeciaHp = noz;
				proxyEfekt = Instantiate (efektKrwi, transform.position + Vector3.up, Quaternion.identity) as GameObject;
				proxyEfekt.transform.parent = transform;
				mojAnimator.Play ("dostal_anim", 0, 0f);
			break;
		}
		// Halts the agent for one second, as dostalZBroni does; dezorientuj turns a moving
		// enemy's agent back on.
		nma.enabled = false;
		Invoke ("dezorientuj", 1f);
		zdrowie ();

		// Sound 9 plays here for every kind of enemy, machines included.
		mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [9], 1f);
	}

	/// <summary>
	/// Subtracts the stored amount, and at zero or below runs the death steps. These remove the
	/// trigger collider and weapon, stop shooting, play die_anim, drop zloteKlocki, clear the tag,
	/// add a point and schedule zniszcz. For example, 100 health minus a bazooka's 100 leaves 0,
	/// which counts as a kill.
	/// </summary>
	void zdrowie () 
	{
		mojeZdrowie -= wartoscDoOdjeciaHp;

		if (mojeZdrowie <= 0) 
		{
			Destroy(sphere);
			Destroy(bron);

			graczJestWObszarze = false;

			CancelInvoke ("strzelajWGracza"); //Zatrzymujemy metodę, która strzela
			
			if (mojAnimator != null)
			{
				mojAnimator.SetBool ("strzela", false);
				mojAnimator.Play ("die_anim");
			}

			if (bronEfekt != null)
			{
				bronEfekt.Stop ();
			}

			if (zloteKlocki != null)
			{
				Instantiate (zloteKlocki, new Vector3 (transform.position.x, transform.position.y + 5f, transform.position.z), Quaternion.identity);
			}

			transform.tag = "Untagged";
			
			// The first removal attempt comes after 0.2 seconds, then another every 3 seconds
			// until zniszcz destroys the object.
			InvokeRepeating ("zniszcz", 0.2f, 3f);

			globalData.dane.funkcjaPoziomow.dodajPunkt ();

			// Objects named "pokemon" are counted as zombies and removed at once; the zombie
			// counter and the spawn point's count drop here, so zniszcz must not run for them.
			if (transform.name.Contains ("pokemon"))
			{
				globalData.dane.aktualnaIloscZombie--;
				sp.aktualnaIloscJednostek--;
				Destroy (gameObject);
			}
		}
	}

	/// <summary>
	/// Humans are removed only while their mesh is not visible to any camera, so the repeating
	/// invoke retries every 3 seconds until the body is off screen; machines go on the first call.
	/// Each removal lowers the counter matching a name fragment, none if no fragment matches, and
	/// then the spawn point count.
	/// </summary>
	void zniszcz ()
	{
		if (kimJestem == rodzajPrzeciwnika.Czlowiekiem) //człowiek
		{
			if (!mr.isVisible) //oraz nie jest widoczny
			{
				if (transform.name.Contains ("zolnierz"))
				{
					globalData.dane.aktualnaIloscZolnierzy -= 1;
				}

				else if (transform.name.Contains ("zombie"))
				{
					globalData.dane.aktualnaIloscZombie -= 1;
				}

				else if (transform.name.Contains ("policjant"))
				{
					globalData.dane.aktualnaIloscPolicji -= 1;
				}

				else if (transform.name.Contains ("terrorysta"))
				{
					globalData.dane.aktualnaIloscTerrorystow -= 1;
				}

				sp.aktualnaIloscJednostek -= 1;
				Destroy (gameObject);
			}
		}

		else //maszyna
		{
			if (transform.name.Contains ("czolg"))
			{
				globalData.dane.aktualnaIloscCzolgow -= 1;
			}

			else if (transform.name.Contains ("helikopter"))
			{
				globalData.dane.aktualnaIloscHelikopterow -= 1;
			}

			else if (transform.name.Contains ("wyrzutnia"))
			{
				globalData.dane.aktualnaIloscWyrzutni -= 1;
			}

			else if (transform.name.Contains ("bombowiec"))
			{
				globalData.dane.aktualnaIloscBombowcow -= 1;
			}

			sp.aktualnaIloscJednostek -= 1;
			Destroy (gameObject);
		}


	}

	/// <summary>
	/// Keeps the repeating strzelajWGracza call scheduled and sets animations. Humans get a period
	/// by weapon name: a pistol fires first after 0.07 s and then every 0.767 s, while other
	/// weapons or none repeat every 0.967 s. Machines fire first after 2 s.
	/// </summary>
	void strzelamWGracza () //Właściwa metoda strzelająca
	{
		float czestotliwoscStrzelania = 0f;

		if (mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelam || mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy)
		{
			if (nma.enabled == true)
			{
				// Within 8 units the enemy stands and shoots; beyond that it runs with the
				// shooting flag off.
				if (nma.remainingDistance <= 8f) //Stoi przy graczu i strzela
				{
					if (!stojePrzyGraczu)
					{
						stojePrzyGraczu = true;
						CancelInvoke ("strzelajWGracza");
					}

					if (mojAnimator != null)
					{
						mojAnimator.SetBool ("biegnie", false);
						mojAnimator.SetBool ("strzela", true);
					}
				}

				else //Biegnie w jego stronę i strzela
				{
					stojePrzyGraczu = false;

					if (mojAnimator != null)
					{
						mojAnimator.SetBool ("strzela", false);
						mojAnimator.SetBool ("biegnie", true);
					}
				}

			}
		}

		else if (mojAnimator != null)
		{
			mojAnimator.SetBool ("strzela", true);
		}

		if (kimJestem == rodzajPrzeciwnika.Czlowiekiem) //Czlowiek
		{
			if (!IsInvoking ("strzelajWGracza")) //funkcja powinna wykonac sie raz
			{
				if (bron != null) 
				{
					if (bron.name == "pistolet") { //RoF
						czestotliwoscStrzelania = 0.767f;
						// The weapon animation is skipped while dostal_anim plays, so the hit
						// reaction is not replaced by the shot.
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
						{
							mojAnimator.Play ("pistolet_anim");
						}

					} else if (bron.name == "shotgun") { //RoF
						czestotliwoscStrzelania = 0.4f;
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
						{
							mojAnimator.Play ("shotgun_anim");
						}

					} else if (bron.name == "m16") { //RoF
						czestotliwoscStrzelania = 0.783f;
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
						{
							mojAnimator.Play ("minigun_anim");
						}

					} else if (bron.name == "luk" || bron.name == "kusza") { //RoF
						czestotliwoscStrzelania = 0.8f;
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
						{
							mojAnimator.Play ("shotgun_anim");
						}

					} else 
					{
						// Melee weapons repeat every 0.967 s; returning skips the gun schedule below.
						InvokeRepeating ("strzelajWGracza", 0.967f, 0.967f);
						return;
					}
					InvokeRepeating ("strzelajWGracza", 0.07f, czestotliwoscStrzelania);

				}
				else {
					// A human with no weapon object also repeats every 0.967 seconds.
					InvokeRepeating ("strzelajWGracza", 0.967f, 0.967f);
				}
			}
		}

		else if (kimJestem == rodzajPrzeciwnika.CzolgiemLubHelikopterem || kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet || kimJestem == rodzajPrzeciwnika.Bombowcem)
		{ //maszyna
			if (!IsInvoking ("strzelajWGracza")) //funkcja powinna wykonac sie raz
			{
				// The float Random.Range is picked once here, so each schedule keeps a single
				// period between 4 and 6 seconds until cancelled.
				InvokeRepeating ("strzelajWGracza", 2f, Random.Range (4.0f, 6.0f));
			}
		}
	}

	void resetujRb ()
	{
		if (rb != null)
		{
			rb.isKinematic = true;
		}
	}

	/// <summary>
	/// Lets physics move the body by turning kinematic off and pushing it with integer ranges that
	/// exclude their upper bounds: 100 to 499 on x and z and 700 to 1199 upward. Kinematic is
	/// restored after 5 seconds, and nothing happens without rb.
	/// </summary>
	void dodajFizyke ()
	{
		if (rb != null)
		{
			rb.isKinematic = false;
			rb.AddForce (new Vector3 (Random.Range (100, 500), Random.Range (700, 1200), Random.Range (100, 500)));

			Invoke ("resetujRb", 5f);
		}
	}
}
