// The example: does the host's part (builds the level, runs its frames) and turns typed commands,
// one a line, into the touches that the level's buttons, joystick and drag and drop give.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using CnControls;
using globalData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const string Help = "commands: weapon NAME | fire | release | shop NAME PRICE | buy | stick H V | jump | jetpack | "
        + "drag ITEM X Y | left | right | submit | cancel | coins N | hurt N | wait SECONDS | quit";

    public static void Main()
    {
        // No kinds given, so every spawn point is on.
        Level.Start();
        // A first frame runs OnEnable and Start before the first screen is printed.
        Engine.Step();
        Console.WriteLine(Help);
        Console.WriteLine(Screen());
        string line;
        // Stops at end of input or on "quit".
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(Command(line));
    }

    static bool Number(string s, out float value)
    {
        // Invariant culture, so "0.5" parses whatever the machine's locale.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // A touch on a button works only while the button is shown.
    static string Shown(GameObject button)
    {
        // Null means shown, which lets callers chain checks with ??.
        return button.activeInHierarchy ? null : button.name + " is not shown";
    }

    // Carries out one command, runs a frame (or the seconds waited) and tells what the screen shows.
    public static string Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        Level l = Level.current;
        float a = 0, b = 0;
        // b is the last word as a number and a the one before; two holds only when both parse,
        // e.g. "stick 0.5 -1" gives a 0.5 and b -1.
        bool last = w.Length > 1 && Number(w[w.Length - 1], out b), two = last && w.Length > 2 && Number(w[w.Length - 2], out a);
        string not = w.Length == 0 ? "empty command" : null;
        // The key joins command and word count, e.g. "shop m16 30" gives "shop/3"; a wrong count
        // or an empty line falls to default, which keeps "empty command".
        switch (not == null ? w[0] + "/" + w.Length : "")
        {
            case "weapon/2":
                not = Shown(l.ui) ?? (w[1] == "dlon" || Level.Weapons.Contains(w[1]) ? null : "no weapon " + w[1]);
                if (not != null) break;
                // The table is made active before the choice and switched off after, as a touch on
                // it would leave it.
                l.weaponTable.SetActive(true);
                l.gameCtrl.ustawBron(w[1]);
                l.gameCtrl.wylaczTabeleWyboruBroni();
                break;
            case "fire/1": if ((not = Shown(l.ui)) == null) l.weapons.strzelaj(); break;
            case "release/1": if ((not = Shown(l.ui)) == null) l.weapons.przestanStrzelac(); break;
            case "shop/3":
                if ((not = Shown(l.shopTable) ?? (last ? null : "the price is a number")) != null) break;
                l.gameCtrl.amunicjeDoJakiejBroniChceKupic(w[1]);
                // The price is cut to a whole number: 12.9 gives 12.
                l.gameCtrl.sprawdzCzyGraczMaWystarczajacoDuzoMonet((int)b);
                break;
            case "buy/1":
                not = Shown(l.shopTable) ?? (dane.buyAmmoBtn.interactable ? null : "the buy button is disabled");
                if (not == null) l.gameCtrl.kupAmmo();
                break;
            case "stick/3":
                // Each axis must lie within -1 to 1.
                if (!two || Math.Abs(a) > 1 || Math.Abs(b) > 1) { not = "the stick's axes are numbers from -1 to 1"; break; }
                CnInputManager.SetAxis("Horizontal", a);
                CnInputManager.SetAxis("Vertical", b);
                break;
            case "jump/1": if ((not = Shown(l.jumpButton)) == null) l.character.podskok(); break;
            case "jetpack/1": if ((not = Shown(l.ui)) == null) l.character.jetpack(); break;
            case "drag/4":
                // Picks the first active item with that tag.
                systemDragAndDrop item = Engine.FindAll<systemDragAndDrop>().FirstOrDefault(i => i.tag == w[1] && i.gameObject.activeInHierarchy);
                if ((not = item == null ? "no item " + w[1] : two ? null : "the screen point is two numbers") != null) break;
                PointerEventData pointer = new PointerEventData { position = new Vector2(a, b) };
                item.OnBeginDrag(pointer);
                item.OnDrag(pointer);
                // Every drop handler gets the drop, with no test of where the pointer is; the list
                // is copied first because a drop creates objects.
                foreach (IDropHandler target in Engine.FindAll<IDropHandler>().ToList()) target.OnDrop(pointer);
                item.OnEndDrag(pointer);
                break;
            case "left/1": if ((not = Shown(l.panel.gameObject)) == null) l.panel.rotateLeft(); break;
            case "right/1": if ((not = Shown(l.panel.gameObject)) == null) l.panel.rotateRight(); break;
            case "submit/1": if ((not = Shown(l.panel.gameObject)) == null) l.panel.wylacz(); break;
            case "cancel/1": if ((not = Shown(l.panel.gameObject)) == null) l.panel.zrezygnuj(); break;
            case "coins/2": if ((not = last ? null : "coins take a number") == null) dane.kolekcjaMonet((int)b); break;
            // The number is negated, so "hurt 50" passes -50.
            case "hurt/2": if ((not = last ? null : "hurt takes a number") == null) dane.hpGracza(-(int)b); break;
            case "wait/2":
                // Runs as many frames as the seconds take and returns without the extra Step
                // below.
                if ((not = last && b > 0 ? null : "wait takes a number of seconds") == null) Engine.Run(b);
                return Screen();
            default: not = not ?? "unknown command: " + line.Trim(); break;
        }
        // A refused command runs no frame.
        if (not != null) return not + " (" + Help + ")";
        Engine.Step();
        return Screen();
    }

    // What the screen shows: the HUD texts that are shown, the buy button, the player and the enemies.
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        // Only texts that are shown and not empty.
        foreach (Text t in Engine.FindAll<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != ""))
            s.Append("[" + t.name + ": " + t.text.Replace("\n", " ") + "] ");
        s.AppendLine("[buy button " + (dane.buyAmmoBtn.interactable ? "on" : "off") + "]");
        GameObject player = Level.current.player;
        s.AppendLine("player " + player.transform.position + " weapon " + (dane.nazwaAktualnejBroni ?? "none"));
        foreach (przeciwnikCtrl e in Engine.FindAll<przeciwnikCtrl>())
            s.AppendLine("enemy " + e.name + " " + e.transform.position + " health " + e.mojeZdrowie);
        return s.ToString().TrimEnd();
    }
}
