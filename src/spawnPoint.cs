/*
 * Spawns enemy units in timed bursts at a point ahead of this object. Start begins a cycle:
 * tworzJednostke repeats on a timer, przestanTworzyc cancels it after a set time, and then
 * schedules rozpocznijTworzenie again after a pause. Each tick checks this point's own unit count
 * and a shared per-kind counter in globalData.dane. dodajDoPlanszy then picks a prefab from
 * wszystkieJednostki, places it at posDoStworzenia and gives the spawned przeciwnikCtrl a
 * reference back to this spawn point.
 */
using UnityEngine;

public class spawnPoint : MonoBehaviour {

	public GameObject gun;
	public Texture[] postacieTex;
	/// <summary>
	/// Selects which branch of tworzJednostke and dodajDoPlanszy runs. The enum order does not
	/// match prefab indices, which are fixed case by case in dodajDoPlanszy.
	/// </summary>
	public rodzajJednostki wyborJednostki;
	/// <summary>
	/// Every kind works only with at least 19 entries: 0-8 are the vehicle pools picked at random,
	/// 9-13 the MCSkins prefabs and 14-18 the Pokemon prefabs.
	/// </summary>
	public GameObject[] wszystkieJednostki;
	public bool pokazJednostki;
	/// <summary>
	/// When set, every MCSkins unit uses postacieTex[wyborTeksturyZTablicyPostacieTex] instead of a
	/// random texture index from 2 to 5.
	/// </summary>
	public bool wybieramTekstureManualnie;
	public int wyborTeksturyZTablicyPostacieTex;

	/// <summary>
	/// Counts units this point has spawned. This class only ever raises it, so once it reaches
	/// maxIloscJednostek the point stops spawning unless other code lowers it.
	/// </summary>
	[HideInInspector]
	public int aktualnaIloscJednostek;

	public float coIleSekundTworzycPrzeciwnika=5;
	public float poTyluSekundachPrzestanTworzycJednostke=10;
	public float poTyluSekundachTworzDalejJednostke=5;
	public float odlegoscTworzonejJednostkiOdObiektu=50;
	public int maxIloscJednostek=1;

	// Use this for initialization
	void Start () {
		rozpocznijTworzenie();
	}

	/// <summary>
	/// With the defaults (5, 10, 5), spawns are tried at 1 s and 6 s, and the 11 s tick is
	/// cancelled at 10 s. Creation restarts at 15 s with ticks at 16 s and 21 s, giving a 15-second
	/// cycle.
	/// </summary>
	void rozpocznijTworzenie(){
		InvokeRepeating("tworzJednostke", 1, coIleSekundTworzycPrzeciwnika);
		Invoke("przestanTworzyc", poTyluSekundachPrzestanTworzycJednostke);
	}

	void przestanTworzyc(){
		// Only the repeating spawn tick is cancelled. The Invoke below schedules the next burst,
		// so the cycle keeps going.
		CancelInvoke("tworzJednostke");
		Invoke("rozpocznijTworzenie", poTyluSekundachTworzDalejJednostke);
	}

	void tworzJednostke(){
		// aktualnaIloscJednostek counts against this point's own cap; the globalData counters are
		// shared caps per kind across all spawn points.
		if (aktualnaIloscJednostek<maxIloscJednostek){
			switch(wyborJednostki){
				// Vehicle kinds pass a prefab index range with an exclusive upper bound: tanks
				// 0-2, bombers 3-4, helicopters 5-6, launchers 7-8.
				case rodzajJednostki.Czolgi:
					if (globalData.dane.aktualnaIloscCzolgow<globalData.dane.maxIloscCzolgow){
						dodajDoPlanszy(0,3,false);
						globalData.dane.aktualnaIloscCzolgow+=1;
					}
				break;
				case rodzajJednostki.Bombowce:
					if (globalData.dane.aktualnaIloscBombowcow<globalData.dane.maxIloscBombowcow){
						dodajDoPlanszy(3,5,false);
						globalData.dane.aktualnaIloscBombowcow+=1;
					}		
				break;
				case rodzajJednostki.Helikoptery:
					if (globalData.dane.aktualnaIloscHelikopterow<globalData.dane.maxIloscHelikopterow){
						dodajDoPlanszy(5,7,false);	
						globalData.dane.aktualnaIloscHelikopterow+=1;
					}			
				break;
				case rodzajJednostki.WyrzutnieRakiet:
					if (globalData.dane.aktualnaIloscWyrzutni<globalData.dane.maxIloscWyrzutni){
						dodajDoPlanszy(7,9,false);
						globalData.dane.aktualnaIloscWyrzutni+=1;
					}
				break;
				// Every MCSkins and Pokemon kind uses the one shared
				// aktualnaIloscZombie/maxIloscZombie pair. They pass 2 and 6 only as the texture
				// index range.
				case rodzajJednostki.MCSkins1:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.MCSkins2:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.MCSkins3:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.MCSkins4:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.MCSkins5:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.Pokemon1:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.Pokemon2:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.Pokemon3:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.Pokemon4:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
				case rodzajJednostki.Pokemon5:
					if (globalData.dane.aktualnaIloscZombie<globalData.dane.maxIloscZombie){
						dodajDoPlanszy(2,6,true);
						globalData.dane.aktualnaIloscZombie+=1;
					}
				break;
			}	
		}
	}

	void dodajDoPlanszy(int min, int max, bool toJestPostac){
		// Only a unit really added counts against this point's maxIloscJednostek, not a tick
		// that the shared cap blocked.
		aktualnaIloscJednostek+=1;
		int losowaLiczba=0;
		// For characters, min and max choose a texture rather than a prefab; the prefab is fixed
		// by the kind.
		if (toJestPostac){
			Vector3 pozycja = posDoStworzenia();
			if (!wybieramTekstureManualnie){
				// Random.Range with int arguments excludes max, so (2,6) gives 2, 3, 4 or 5.
				// postacieTex therefore needs at least 6 entries, or the manual index must be in
				// range.
				losowaLiczba = Random.Range(min,max);
			}else{
				losowaLiczba = wyborTeksturyZTablicyPostacieTex;
			}

			if (wyborJednostki==rodzajJednostki.MCSkins1){
				GameObject obiekt1 = Instantiate(wszystkieJednostki[9], pozycja, Quaternion.identity) as GameObject;
				Renderer rend = obiekt1.GetComponent<Renderer>();
				przeciwnikCtrl skrypt = obiekt1.GetComponent<przeciwnikCtrl>();
				skrypt.sp=this;
				rend.material.mainTexture = postacieTex[losowaLiczba];
						
			}else{
				if (wyborJednostki==rodzajJednostki.MCSkins2){
					GameObject obiekt2 = Instantiate(wszystkieJednostki[10], pozycja, Quaternion.identity) as GameObject;
					Renderer rend = obiekt2.GetComponent<Renderer>();
					przeciwnikCtrl skrypt = obiekt2.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
					rend.material.mainTexture = postacieTex[losowaLiczba];
				}else if (wyborJednostki==rodzajJednostki.MCSkins3){
					GameObject obiekt3 = Instantiate(wszystkieJednostki[11], pozycja, Quaternion.identity) as GameObject;
					Renderer rend = obiekt3.GetComponent<Renderer>();
					przeciwnikCtrl skrypt = obiekt3.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
					rend.material.mainTexture = postacieTex[losowaLiczba];
				}else if (wyborJednostki==rodzajJednostki.MCSkins4){
					GameObject obiekt4 = Instantiate(wszystkieJednostki[12], pozycja, Quaternion.identity) as GameObject;
					Renderer rend = obiekt4.GetComponent<Renderer>();
					przeciwnikCtrl skrypt = obiekt4.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
					rend.material.mainTexture = postacieTex[losowaLiczba];
				}else if (wyborJednostki==rodzajJednostki.MCSkins5){
					GameObject obiekt5 = Instantiate(wszystkieJednostki[13], pozycja, Quaternion.identity) as GameObject;
					Renderer rend = obiekt5.GetComponent<Renderer>();
					przeciwnikCtrl skrypt = obiekt5.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
					rend.material.mainTexture = postacieTex[losowaLiczba];
				}else if (wyborJednostki==rodzajJednostki.Pokemon1){
					GameObject obiekt14 = Instantiate(wszystkieJednostki[14], pozycja, Quaternion.identity) as GameObject;
					przeciwnikCtrl skrypt = obiekt14.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
				}else if (wyborJednostki==rodzajJednostki.Pokemon2){
					GameObject obiekt15 = Instantiate(wszystkieJednostki[15], pozycja, Quaternion.identity) as GameObject;
					przeciwnikCtrl skrypt = obiekt15.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
				}else if (wyborJednostki==rodzajJednostki.Pokemon3){
					GameObject obiekt16 = Instantiate(wszystkieJednostki[16], pozycja, Quaternion.identity) as GameObject;
					przeciwnikCtrl skrypt = obiekt16.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
				}else if (wyborJednostki==rodzajJednostki.Pokemon4){
					GameObject obiekt17 = Instantiate(wszystkieJednostki[17], pozycja, Quaternion.identity) as GameObject;
					przeciwnikCtrl skrypt = obiekt17.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
				}else if (wyborJednostki==rodzajJednostki.Pokemon5){
					GameObject obiekt18 = Instantiate(wszystkieJednostki[18], pozycja, Quaternion.identity) as GameObject;
					przeciwnikCtrl skrypt = obiekt18.GetComponent<przeciwnikCtrl>();
					skrypt.sp=this;
				}
			}
		}else{
			// Picks a vehicle prefab at random from the range tworzJednostke gives, e.g. (3,5)
			// yields index 3 or 4.
			losowaLiczba = Random.Range(min,max);

			Vector3 pozycja = posDoStworzenia();
			GameObject obiekt = Instantiate(wszystkieJednostki[losowaLiczba], pozycja, Quaternion.identity) as GameObject;
			przeciwnikCtrl skrypt = obiekt.GetComponent<przeciwnikCtrl>();
			// Each spawned unit is given this spawn point through its sp field.
			skrypt.sp=this;
		}
	}

	Vector3 posDoStworzenia(){
		// Height drops to 0 before the forward offset is added. For example, a point at (10,5,0)
		// facing +z with distance 50 gives (10,0,50); a tilted point adds the y part of its
		// forward vector back in.
		Vector3 pozycja = new Vector3(transform.position.x, 0, transform.position.z) + transform.TransformDirection(Vector3.forward)*odlegoscTworzonejJednostkiOdObiektu;
		return pozycja;
	}

	public enum rodzajJednostki {MCSkins1,MCSkins2,MCSkins3,MCSkins4,MCSkins5,Czolgi,Helikoptery,Bombowce,WyrzutnieRakiet,Pokemon1,Pokemon2,Pokemon3,Pokemon4,Pokemon5};
}
