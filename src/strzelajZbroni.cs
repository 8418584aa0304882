/*
 * Drives the player's attacks for the weapon named in globalData.dane.nazwaAktualnejBroni.
 * strzelaj starts an attack. Guns and melee weapons run a repeating per-weapon tick that plays a
 * sound, spends ammo and raycasts for a hit, while other names schedule a single rzutObiektu.
 * przestanStrzelac and koniecStrzelania end the attack and clear juzMogeStrzelac. Ammo lives in
 * PlayerPrefs keys "ammo<Name>_m" for the loaded count and "ammo<Name>_k" for the reserve, and the
 * on-screen text is refreshed after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class strzelajZbroni : MonoBehaviour {

	public GameObject[] obiektyDoRzucania;
	public Transform pktUtworzeniaBroni;

	GameObject utworzonaBron;
	Rigidbody RButworzonejBroni;

	bool bronReczna;
	/// <summary>
	/// True for topor, katana and pila; it limits the hit ray in strzelil to 2 units.
	/// </summary>
	bool bronTrzymanaWrece;

	/// <summary>
	/// Set when an attack starts. While it is set, strzelaj does nothing, and only koniecStrzelania
	/// clears it.
	/// </summary>
	bool juzMogeStrzelac;

	public Transform pktWystrzalu;
	public Transform pktUtworzeniaRakiety; 

	static Dictionary<string, int> slownikBroni;

	public void strzelaj(){
		string bron = globalData.dane.nazwaAktualnejBroni;
		if (!juzMogeStrzelac){
			juzMogeStrzelac=true;
			// Each gun or melee case starts a repeating tick whose interval sets the fire rate,
			// e.g. the pistol fires every 0.767 s after a 0.07 s delay. The tick runs until the
			// CancelInvoke in koniecStrzelania.
			switch(bron){
				case "pistolet":
					bronReczna=true;
					bronTrzymanaWrece=false;
					globalData.dane.animatorGlownejPostaci.Play("pistolet_anim");
					InvokeRepeating("dzwiekPistoletu", 0.07f, 0.767f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "shotgun":
					bronReczna=true;
					bronTrzymanaWrece=false;
					globalData.dane.animatorGlownejPostaci.Play("shotgun_anim");
					InvokeRepeating("dzwiekShotguna", 0.07f, 0.4f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "m16":
					bronReczna=true;
					bronTrzymanaWrece=false;
					globalData.dane.animatorGlownejPostaci.Play("minigun_anim");
					InvokeRepeating("dzwiekM16", 0.07f, 0.783f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "minigun":
					bronReczna=true;
					bronTrzymanaWrece=false;
					globalData.dane.animatorGlownejPostaci.Play("minigun_anim");
					InvokeRepeating("dzwiekMinigun", 0, 1.4f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "tesla":
					bronReczna=true;
					bronTrzymanaWrece=false;
					globalData.dane.animatorGlownejPostaci.Play("pistolet_anim");
					InvokeRepeating("dzwiekTesla", 0, 1.04f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "topor":
					bronReczna=true;
					bronTrzymanaWrece=true;
					globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
					InvokeRepeating("dzwiekTopor", 0, 1.04f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "katana":
					bronReczna=true;
					bronTrzymanaWrece=true;
					globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
					InvokeRepeating("dzwiekKatana", 0, 1.04f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "pila":
					bronReczna=true;
					bronTrzymanaWrece=true;
					globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
					InvokeRepeating("dzwiekPila", 0, 1.04f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;
				case "miotacz":
					bronReczna=true;
					bronTrzymanaWrece=false;
					globalData.dane.animatorGlownejPostaci.Play("minigun_anim");
					InvokeRepeating("dzwiekMiotacz", 0, 0.5f);
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;	
				// Every other name goes here: throwables, the bazooka and unknown names. It makes
				// one rzutObiektu call, after 0.3 s for the bazooka or 0.5 s otherwise; for an
				// unknown name that call creates nothing and just ends the attack.
				default:
					bronReczna=false;
					bronTrzymanaWrece=false;
					if (globalData.dane.nazwaAktualnejBroni=="bazooka"){
						globalData.dane.animatorGlownejPostaci.Play("shotgun_anim");
					}else{
						globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
						globalData.dane.gameCtrl.wlaczDzwiek(6);
					}
					if (globalData.dane.nazwaAktualnejBroni=="bazooka"){
						Invoke("rzutObiektu", 0.3f);
					}else{
						Invoke("rzutObiektu", 0.5f);
					}
					
					globalData.dane.animatorGlownejPostaci.SetBool("strzela",true);
				break;				
			}
		}
	}

	void wlaczEfektOgnia(){
		globalData.dane.efektBroni.Stop();
		globalData.dane.efektBroni.Play();
	}

	/// <summary>
	/// Public, and also called from the ammo ticks and rzutObiektu when an attack ends. The
	/// teardown finishes 0.15 s later in koniecStrzelania.
	/// </summary>
	public void przestanStrzelac(){
		globalData.dane.animatorGlownejPostaci.SetBool("strzela",false);
		if (globalData.dane.nazwaAktualnejBroni != "bazooka"){
			globalData.dane.gameCtrl.Invoke("zatrzymajDzwiek",0.47f);
		}
		if (globalData.dane.efektBroni!=null){
			globalData.dane.efektBroni.Stop();
			globalData.dane.efektBroni.Clear();
		}
		Invoke("koniecStrzelania", 0.15f);
	}

	void koniecStrzelania(){
		if (bronReczna){
			// CancelInvoke with no argument stops every pending Invoke on this component,
			// including the repeating weapon tick.
			CancelInvoke();
			if (globalData.dane.efektBroni!=null){
				globalData.dane.efektBroni.Stop();
			}
			globalData.dane.animatorGlownejPostaci.SetBool("strzela",false);
		}
		// If layer 0 is still in rzut_anim at this moment, the flag stays set, and later strzelaj
		// calls keep returning without firing.
		if (!globalData.dane.animatorGlownejPostaci.GetCurrentAnimatorStateInfo(0).IsName("rzut_anim")){
			juzMogeStrzelac=false;
		}
	}

	void dzwiekPistoletu(){
		// A tick with loaded ammo fires. With an empty magazine, it reloads from the reserve if
		// there is any and ends the attack either way, so firing must be started again after a
		// reload.
		if(PlayerPrefs.GetInt("ammoPistolet_m")>0){
			aktualnijAmmoBroni("Pistolet");
			globalData.dane.gameCtrl.wlaczDzwiek(1);
			wlaczEfektOgnia();
			strzelil();
		}else{
			if(PlayerPrefs.GetInt("ammoPistolet_k")>0){
				przeladujAmmo("Pistolet", 20);
				przestanStrzelac();
			}else{
				przestanStrzelac();
			}
		}
	}

	void dzwiekShotguna(){
		if(PlayerPrefs.GetInt("ammoShotgun_m")>0){
			aktualnijAmmoBroni("Shotgun");
			globalData.dane.gameCtrl.wlaczDzwiek(2);
			wlaczEfektOgnia();
			strzelil();
		}else{
			if(PlayerPrefs.GetInt("ammoShotgun_k")>0){
				przeladujAmmo("Shotgun", 7);
				przestanStrzelac();
			}else{
				przestanStrzelac();
			}
		}
	}

	void dzwiekM16(){
		if(PlayerPrefs.GetInt("ammoM16_m")>0){
			aktualnijAmmoBroni("M16");
			globalData.dane.gameCtrl.wlaczDzwiek(3);
			wlaczEfektOgnia();
			strzelil();
		}else{
			if(PlayerPrefs.GetInt("ammoM16_k")>0){
				przeladujAmmo("M16", 30);
				przestanStrzelac();
			}else{
				przestanStrzelac();
			}
		}
	}

	/// <summary>
	/// Reloads 100. Each tick removes 2 to 9 rounds in aktualnijAmmoBroni, so a full magazine lasts
	/// about 12 to 50 ticks at 1.4 s each.
	/// </summary>
	void dzwiekMinigun(){
		if(PlayerPrefs.GetInt("ammoMinigun_m")>0){
			aktualnijAmmoBroni("Minigun");
			globalData.dane.gameCtrl.wlaczDzwiek(4);
			wlaczEfektOgnia();
			strzelil();
		}else{
			if(PlayerPrefs.GetInt("ammoMinigun_k")>0){
				przestanStrzelac();
				przeladujAmmo("Minigun", 100);
			}else{	
				przestanStrzelac();
			}
		}
	}
	void dzwiekTesla(){
		// Tesla and miotacz use no reserve. Once the loaded count reaches 0 the attack just ends,
		// and the ammo text shows a single number.
		if(PlayerPrefs.GetInt("ammoTesla_m")>0){
			aktualnijAmmo("Tesla");
			globalData.dane.gameCtrl.wlaczDzwiek(5);
			wlaczEfektOgnia();
			strzelil();
		}else{
			przestanStrzelac();
		}
	}

	void dzwiekMiotacz(){
		if(PlayerPrefs.GetInt("ammoMiotacz_m")>0){
			aktualnijAmmo("Miotacz");
			globalData.dane.gameCtrl.wlaczDzwiek(7);
			wlaczEfektOgnia();
			strzelil();
		}else{
			przestanStrzelac();
		}
	}

	void dzwiekTopor(){
		// Melee ticks spend no ammo; they only play a sound and test a 2-unit ray.
		globalData.dane.gameCtrl.wlaczDzwiek (6);
		strzelil();
	}

	void dzwiekKatana(){
		globalData.dane.gameCtrl.wlaczDzwiek (6);
		strzelil();
	}

	void dzwiekPila(){
		globalData.dane.gameCtrl.wlaczDzwiek (8);
		strzelil();
	}
	void rzutObiektu(){
		// Cleared so that the push below applies only to an object created in this call.
		utworzonaBron = null;

		// Each throwable maps to a fixed slot in obiektyDoRzucania: noz 0, granat 1, koktajl 2,
		// trucizna 3, c4 4, bazooka 5. Only noz and bazooka copy the spawn point's rotation.
		if (globalData.dane.nazwaAktualnejBroni=="noz"){
			if(PlayerPrefs.GetInt("ammoNoz_m")>0){
				utworzonaBron = Instantiate(obiektyDoRzucania[0], pktUtworzeniaBroni.position, Quaternion.identity) as GameObject;
				utworzonaBron.transform.rotation = pktUtworzeniaBroni.rotation;
				aktualnijAmmo("Noz");
			}
		}else if(globalData.dane.nazwaAktualnejBroni=="granat"){
			if(PlayerPrefs.GetInt("ammoGranat_m")>0){
				utworzonaBron = Instantiate(obiektyDoRzucania[1], pktUtworzeniaBroni.position, Quaternion.identity) as GameObject;
				aktualnijAmmo("Granat");
			}
		}else if(globalData.dane.nazwaAktualnejBroni=="koktajl"){
	        if(PlayerPrefs.GetInt("ammoKoktajl_m")>0){
				utworzonaBron = Instantiate(obiektyDoRzucania[2], pktUtworzeniaBroni.position, Quaternion.identity) as GameObject;
				aktualnijAmmo("Koktajl");
			}
		}else if(globalData.dane.nazwaAktualnejBroni=="trucizna"){
			if(PlayerPrefs.GetInt("ammoTrucizna_m")>0){
				utworzonaBron = Instantiate(obiektyDoRzucania[3], pktUtworzeniaBroni.position, Quaternion.identity) as GameObject;
				aktualnijAmmo("Trucizna");
			}
		}else if(globalData.dane.nazwaAktualnejBroni=="c4"){
			if(PlayerPrefs.GetInt("ammoC4_m")>0){
				utworzonaBron = Instantiate(obiektyDoRzucania[4], pktUtworzeniaBroni.position, Quaternion.identity) as GameObject;
				aktualnijAmmo("C4");
			}
		}else if(globalData.dane.nazwaAktualnejBroni=="bazooka"){
			if(PlayerPrefs.GetInt("ammoBazooka_m")>0){
				globalData.dane.gameCtrl.wlaczDzwiek(10);
				utworzonaBron = Instantiate(obiektyDoRzucania[5], pktUtworzeniaRakiety.position, Quaternion.identity) as GameObject;
				utworzonaBron.transform.rotation = pktUtworzeniaBroni.rotation;
				RButworzonejBroni = utworzonaBron.GetComponent<Rigidbody>();
				RButworzonejBroni.AddForce(pktUtworzeniaBroni.transform.TransformDirection(Vector3.forward)*6000f);
				aktualnijAmmo("Bazooka");
				przestanStrzelac();
				return;
			}
		}
		
		// With no ammo nothing was created this time, so nothing is pushed and the throw just ends.
		if (utworzonaBron != null){
			RButworzonejBroni = utworzonaBron.GetComponent<Rigidbody>();
			RButworzonejBroni.AddForce(pktUtworzeniaBroni.transform.TransformDirection(Vector3.forward)*1000f);
		}

		przestanStrzelac();
		
	}
	
	void strzelil(){
		bool trafil=false;
		RaycastHit hit;
		float dlugosc = Mathf.Infinity;
		if(bronTrzymanaWrece){
			dlugosc=2f;
		}
		// Range is infinite for guns and 2 units for melee. Only colliders tagged przeciwnik are
		// passed on, with the hit point, the melee flag and whether the weapon is miotacz.
		trafil = Physics.Raycast(pktWystrzalu.position, pktWystrzalu.TransformDirection(Vector3.forward), out hit, dlugosc);
		if (trafil && hit.collider!=null && hit.collider.tag=="przeciwnik"){
			przeciwnikCtrl skrypt = hit.collider.GetComponent<przeciwnikCtrl>();
			if (globalData.dane.nazwaAktualnejBroni=="miotacz"){
				skrypt.dostalZBroni(hit.point, bronTrzymanaWrece,true,hit.collider.gameObject);
			}else{
				skrypt.dostalZBroni(hit.point, bronTrzymanaWrece,false,hit.collider.gameObject);
			}
		}
	}
	
	void aktualnijAmmo(string bron){
		// There is no floor here. Every caller in this class first checks that the loaded count is
		// above 0, so it never goes below 0 through them.
		int aktAmmo = PlayerPrefs.GetInt("ammo"+bron+"_m");
		aktAmmo-=1;
		PlayerPrefs.SetInt("ammo"+bron+"_m", aktAmmo);
		globalData.dane.ammoCount.text=aktAmmo.ToString();
	}

	void aktualnijAmmoBroni(string bron){
		int aktAmmo = PlayerPrefs.GetInt("ammo"+bron+"_m");
		if (bron=="Minigun"){
			// Minigun spends 2 to 9 rounds per sound tick, but never more than are loaded.
			aktAmmo-=Mathf.Min(aktAmmo, UnityEngine.Random.Range(2,10));
		}else{
			aktAmmo-=1;
		}
		PlayerPrefs.SetInt("ammo"+bron+"_m", aktAmmo);
		// Shows loaded/reserve, e.g. 19/40.
		globalData.dane.ammoCount.text=aktAmmo.ToString()+"/"+PlayerPrefs.GetInt("ammo"+bron+"_k").ToString();
	}

	/// <summary>
	/// Reload fills the magazine to ileDodac, or with all the reserve holds when that is less; e.g.
	/// reserve 10 with ileDodac 20 loads 10 and leaves 0.
	/// </summary>
	void przeladujAmmo(string bron, int ileDodac){
		globalData.dane.gameCtrl.wlaczDzwiek(13);
		// The magazine is set to the loaded amount, not added to. This matches the callers here,
		// which only reload when it is 0.
		int aktAmmo = PlayerPrefs.GetInt("ammo"+bron+"_k");
		ileDodac = Mathf.Min(ileDodac, aktAmmo);
		aktAmmo-=ileDodac;
		PlayerPrefs.SetInt("ammo"+bron+"_k", aktAmmo);
		PlayerPrefs.SetInt("ammo"+bron+"_m", ileDodac);
		globalData.dane.ammoCount.text=ileDodac.ToString()+"/"+aktAmmo.ToString();
	}
}
