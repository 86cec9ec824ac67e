/*
 * Supplies every user-facing text of the game as static read-only properties, each choosing its
 * wording at the moment it is read. Every getter switches on Application.systemLanguage, returns a
 * French or German string for those two languages and falls through to English for any other
 * value, including Unknown. Nothing is cached, so each read queries the system language again.
 * Some strings carry composite-format slots such as {0} for string.Format, and some carry <b>
 * rich-text tags or \n line breaks that the displaying UI component must interpret.
 */
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Holds no instance state; all members are static getters, so the class is used without
/// construction and needs no setup call before any text is read.
/// </summary>
public class Language
{
    /// <summary>
    /// On a German device this returns "Verloren!"; on a Spanish one the switch matches no case and
    /// the English "You Lost!" is returned.
    /// </summary>
    public static string MsgLooseHeadline
    {
        get
        {
            // The enum value is read on each access, and SystemLanguage has a single value each
            // for French and German, so no regional variant needs its own case.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Vous avez perdu!";
                case SystemLanguage.German: return "Verloren!";
            }
            // Reached for every language without a case above; English is the fallback in every
            // property of this class.
            return "You Lost!";
        }
    }
    /// <summary>
    /// Loss headline for the case where no emeralds remain, as opposed to MsgLooseHeadline for an
    /// ordinary loss.
    /// </summary>
    public static string MsgLooseHeadlineNoLive
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Pas d'émeraudes";
                case SystemLanguage.German: return "Keine Smaragde mehr übrig";
            }
            return "No emeralds left";
        }
    }
    /// <summary>
    /// Holds one {0} slot for the wait time; string.Format(MsgLooseNoLiveInfoText, 12) on an
    /// English device gives "New emerald will be generated in &lt;b&gt;12&lt;/b&gt; minutes."
    /// </summary>
    public static string MsgLooseNoLiveInfoText
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "La nouvelle émeraude veut être générée en <b>{0}</b> minutes.";
                case SystemLanguage.German: return "Neuer Smaragd wird in <b>{0}</b> Minuten generiert.";
            }
            return "New emerald will be generated in <b>{0}</b> minutes.";
        }
    }
    /// <summary>
    /// Retry button caption after a loss; same three-way choice, no placeholders.
    /// </summary>
    public static string MsgLooseTryAgain
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Essayez encore";
                case SystemLanguage.German: return "Erneut versuchen";
            }
            return "Try Again";
        }
    }
    /// <summary>
    /// Win headline, chosen the same way as MsgLooseHeadline.
    /// </summary>
    public static string MsgWonHeadline
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Tu as gagné!";
                case SystemLanguage.German: return "Gewonnen!";
            }
            return "You Won!";
        }
    }
    /// <summary>
    /// The single {0} slot takes the number of seconds; the number is wrapped in &lt;b&gt; tags, so
    /// it shows bold only where rich text is enabled.
    /// </summary>
    public static string MsgTimeLevel
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Vous avez <b>{0}</b> secondes pour résoudre ce niveau.";
                case SystemLanguage.German: return "Du hast <b>{0}</b> Sekunden Zeit dieses Level zu lösen.";
            }
            return "You have <b>{0}</b> seconds to solve this level.";
        }
    }
    /// <summary>
    /// Plain text with no format slots, so it can be assigned directly without string.Format.
    /// </summary>
    public static string MsgTimeLevelHeadline
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Jeu de temps";
                case SystemLanguage.German: return "Zeitlevel";
            }
            return "Time Level";
        }
    }
    /// <summary>
    /// The 5-second countdown is written into the text itself rather than passed through a {0}
    /// slot, so the message reads 5 whatever countdown value is used elsewhere.
    /// </summary>
    public static string MsgFireLevel
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Vous avez <b>5</b> secondes jusqu'à ce que le tour commence. Vous pouvez toujours placer des lignes lors d'un round";
                case SystemLanguage.German: return "Du hast <b>5</b> Sekunden Zeit, bis die Runde startet. Du kannst allerdings während einer laufenden Runde noch Linien setzen";
            }
            return "You have <b>5</b> seconds until the round starts. You can still place lines during a running round";
        }
    }
    /// <summary>
    /// The French and English branches return the same wording as MsgTimeLevelHeadline; only the
    /// German branch differs.
    /// </summary>
    public static string MsgFireLevelHeadline
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Jeu de temps";
                case SystemLanguage.German: return "Feuerlevel";
            }
            return "Time Level";
        }
    }
    /// <summary>
    /// German and English both return "Start", so only a French device sees a different caption.
    /// </summary>
    public static string MsgTimeLevelBtn
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Début";
                case SystemLanguage.German: return "Start";
            }
            return "Start";
        }
    }
    /// <summary>
    /// Title and item labels of the settings screen follow; each is plain text with no slots.
    /// </summary>
    public static string MsgSettingsTitle
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Paramètres";
                case SystemLanguage.German: return "Einstellungen";
            }
            return "Settings";
        }
    }
    /// <summary>
    /// Only French and German are translated; every other language gets "Music".
    /// </summary>
    public static string MsgSettingsMusic
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Musique";
                case SystemLanguage.German: return "Musik";
            }
            return "Music";
        }
    }
    /// <summary>
    /// French and English return the identical word "Vibrations", so only German differs.
    /// </summary>
    public static string MsgSettingsVibrations
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Vibrations";
                case SystemLanguage.German: return "Vibrationen";
            }
            return "Vibrations";
        }
    }
    /// <summary>
    /// German and English share "Sounds"; only French returns a distinct word.
    /// </summary>
    public static string MsgSettingsSounds
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Sons";
                case SystemLanguage.German: return "Sounds";
            }
            return "Sounds";
        }
    }

    /// <summary>
    /// Generic dialog button captions follow (yes, no, ok, close, continue, back); they carry no
    /// slots and can be used as-is.
    /// </summary>
    public static string MsgYes
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Oui";
                case SystemLanguage.German: return "Ja";
            }
            return "Yes";
        }
    }
    public static string MsgNo
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Non";
                case SystemLanguage.German: return "Nein";
            }
            return "No";
        }
    }
    /// <summary>
    /// All three branches return "Ok", so the result is the same on every system language.
    /// </summary>
    public static string MsgOk
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Ok";
                case SystemLanguage.German: return "Ok";
            }
            return "Ok";
        }
    }
    public static string MsgClose
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Fermer";
                case SystemLanguage.German: return "Schließen";
            }
            return "Close";
        }
    }
    public static string MsgContinue
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Continuer";
                case SystemLanguage.German: return "Weiter";
            }
            return "Continue";
        }
    }
    public static string MsgBack
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Retour";
                case SystemLanguage.German: return "Zurück";
            }
            return "Back";
        }
    }
    /// <summary>
    /// German returns "Starten" here while MsgTimeLevelBtn returns "Start", so the two start
    /// captions are not interchangeable on a German device.
    /// </summary>
    public static string MsgPlay
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Début";
                case SystemLanguage.German: return "Starten";
            }
            return "Start";
        }
    }
    /// <summary>
    /// The English fallback "Tip" is returned for every language outside French and German.
    /// </summary>
    public static string MsgTippTitle
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Pointe";
                case SystemLanguage.German: return "Tipp";
            }
            return "Tip";
        }
    }
    /// <summary>
    /// Plain text with no slot, so it does not say how many emeralds are needed.
    /// </summary>
    public static string MsgTippNotEnoughEmerald
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Vous n'avez pas assez de Smaradge pour avoir un indice.";
                case SystemLanguage.German: return "Du hast nicht genügend Smaradge um einen Tipp zu erhalten.";
            }
            return "You do not have enough Smaradge to get a hint.";
        }
    }
    /// <summary>
    /// The \n in each branch splits the question and the emerald cost onto two lines in a
    /// multi-line text field.
    /// </summary>
    public static string MsgTippQuestion
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Souhaitez-vous recevoir un pourboire?\nThis vous coûtera une émeraude";
                case SystemLanguage.German: return "Möchtest du einen Tipp erhalten?\nDas wird dich einen Smaragd kosten";
            }
            return "Would you like to receive a tip? \nThis will cost you an emerald";
        }
    }
    /// <summary>
    /// Exit dialog title, paired with the two-line MsgLeaveText below.
    /// </summary>
    public static string MsgLeaveTitle
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Jeu laissant";
                case SystemLanguage.German: return "Spiel Verlassen";
            }
            return "Exit Game";
        }
    }
    /// <summary>
    /// Two-line prompt joined by \n; the second line states the emerald cost of leaving.
    /// </summary>
    public static string MsgLeaveText
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Voulez-vous quitter le jeu?\nVous perdrez une émeraude.";
                case SystemLanguage.German: return "Möchtest du das Spiel verlassen?\nDu wirst einen Smaragd verlieren.";
            }
            return "Do you want to leave the game?\nYou'll lose an emerald.";
        }
    }

    /// <summary>
    /// Tutorial step texts follow; each is plain text without format slots or rich-text tags, so it
    /// can be shown directly.
    /// </summary>
    public static string Tut1Step1
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Connectez les deux lignes afin que le carré arrive à la bonne destination.";
                case SystemLanguage.German: return "Verbinde die beiden Linien, damit das Quadrat am richtigen Ziel ankommt.";
            }
            return "Connect the two lines so that the square arrives at the right destination.";
        }
    }

    /// <summary>
    /// Second and last Tut1 text; it asks the player to tap Play.
    /// </summary>
    public static string Tut1Step2
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Maintenant, appuyez sur Lecture pour commencer le niveau.";
                case SystemLanguage.German: return "Tippe nun auf Play, um das Level zu starten.";
            }
            return "Now tap Play to start the level.";
        }
    }

    /// <summary>
    /// The four Tut7 texts switch between the blue arrow and the orange line.
    /// </summary>
    public static string Tut7Step1
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Pour ce niveau, vous avez besoin d'une flèche bleue";
                case SystemLanguage.German: return "Für dieses Level benötigst du einen blauen Pfeil";
            }
            return "For this level you need a blue arrow";
        }
    }

    public static string Tut7Step2
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Maintenant, connectez les deux lignes avec la flèche bleue.";
                case SystemLanguage.German: return "Verbinde nun die beiden Linien mit dem blauen Pfeil.";
            }
            return "Now connect the two lines with the blue arrow.";
        }
    }

    public static string Tut7Step3
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Maintenant, choisissez à nouveau la ligne orange";
                case SystemLanguage.German: return "Wähle nun wieder die Orangene Linie aus.";
            }
            return "Now choose the orange line again.";
        }
    }

    /// <summary>
    /// The count 2 is literal text in every branch, not a slot.
    /// </summary>
    public static string Tut7Step4
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Maintenant, placez 2 lignes orange pour gagner le niveau.";
                case SystemLanguage.German: return "Setze nun 2 Orangene Linien um das Level zu gewinnen.";
            }
            return "Now set 2 orange lines to win the level.";
        }
    }

    /// <summary>
    /// Tells the player that the trashcan erases placed lines.
    /// </summary>
    public static string Tut3Step1
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Typo? Puis appuyez sur la corbeille pour effacer les lignes définies";
                case SystemLanguage.German: return "Vertippt? Dann tippe auf den Mülleimer um gesetzte Linien wieder zu löschen";
            }
            return "Typo? Then tap the trashcan to erase set lines";
        }
    }

    /// <summary>
    /// Describes teleporters moving figures to the other line on arrival.
    /// </summary>
    public static string Tut26Step1
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Connectez les deux lignes. Chez les téléporteurs, les chiffres changent de ligne quand ils y arrivent";
                case SystemLanguage.German: return "Verbinde die beiden Linien. An den Teleportern wechseln Figuren die Linien wenn sie dort ankommen";
            }
            return "Connect the two lines. At the teleporters figures change the lines when they arrive there";
        }
    }

    /// <summary>
    /// The Tut34 texts describe a two-round sequence: Step1 and Step4 ask to connect the lines,
    /// Step2 and Step5 to start the first and second round.
    /// </summary>
    public static string Tut34Step1
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Ce niveau est composé de 2 tours. Relier les deux lignes";
                case SystemLanguage.German: return "Dieses Level besteht aus 2 Runden. Verbinde die beiden Linien";
            }
            return "This level consists of 2 rounds. Connect the two lines";
        }
    }

    public static string Tut34Step2
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Maintenant, commencez le 1er tour";
                case SystemLanguage.German: return "Starte nun die 1. Runde";
            }
            return "Now start the 1st round";
        }
    }

    public static string Tut34Step4
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Reliez les deux lignes une seconde fois";
                case SystemLanguage.German: return "Verbinde die beiden Linien ein zweites mal";
            }
            return "Connect the two lines a second time";
        }
    }

    public static string Tut34Step5
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Commencez le second tour maintenant";
                case SystemLanguage.German: return "Starte nun die 2. Runde";
            }
            return "Now start the 2nd round";
        }
    }

    /// <summary>
    /// Warns that a shape entering the red X loses the game; plain text.
    /// </summary>
    public static string Tut48Step1
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Guider les formes autour du X rouge Si un formulaire entre dans le X rouge, la partie est perdue.";
                case SystemLanguage.German: return "Leite die Formen um das Rote X herum. Sollte eine Form in das Rote X geraten, ist das Spiel verloren.";
            }
            return "Guide the shapes around the Red X. If a form gets into the Red X, the game is lost.";
        }
    }

    /// <summary>
    /// Describes an object that turns any shape entering it into a circle.
    /// </summary>
    public static string Tut58Step1
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Quand une forme entre dans cet objet, elle se change en cercle";
                case SystemLanguage.German: return "Wenn eine Form in dieses Objekt gerät, so ändert sie sich zu einem Kreis";
            }
            return "When a shape gets into this object, it changes into a circle";
        }
    }

    /// <summary>
    /// Two slots: {0} takes the emerald count and {1} the text shown after "for", "pour" or "für";
    /// string.Format(PurchaseItemText, 10, "$0.99") on English gives "10 emeralds for $0.99".
    /// </summary>
    public static string PurchaseItemText
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "{0} émeraudes pour {1}";
                case SystemLanguage.German: return "{0} Smaragde für {1}";
            }
            return "{0} emeralds for {1}";
        }
    }

    /// <summary>
    /// Every branch returns "Shop", so the title is the same in all languages.
    /// </summary>
    public static string MsgPurchaseTitle
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Shop";
                case SystemLanguage.German: return "Shop";
            }
            return "Shop";
        }
    }

    /// <summary>
    /// Failure title; MsgPurchaseFailMsg below is the matching body.
    /// </summary>
    public static string MsgPurchaseFailTitle
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "L'achat a échoué";
                case SystemLanguage.German: return "Kauf fehlgeschlagen";
            }
            return "Purchase failed";
        }
    }
    /// <summary>
    /// Body of the purchase-failure text; plain text with no slots.
    /// </summary>
    public static string MsgPurchaseFailMsg
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "L'achat n'a pas pu être finalisé.";
                case SystemLanguage.German: return "Der Kauf konnte nicht abgeschlossen werden.";
            }
            return "The purchase could not be completed.";
        }
    }

    /// <summary>
    /// Success title; MsgPurchaseSuccessText below takes the bought emerald count in {0}.
    /// </summary>
    public static string MsgPurchaseSuccessTitle
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Achat terminé";
                case SystemLanguage.German: return "Kauf abgeschlossen";
            }
            return "Purchase completed";
        }
    }
    /// <summary>
    /// {0} takes the purchased emerald count; 50 gives "You have successfully purchased 50
    /// emeralds." on an English device.
    /// </summary>
    public static string MsgPurchaseSuccessText
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Vous avez acheté avec succès {0} émeraudes.";
                case SystemLanguage.German: return "Du hast erfolgreich {0} Smaragde gekauft.";
            }
            return "You have successfully purchased {0} emeralds.";
        }
    }
    /// <summary>
    /// {0} takes the emerald count; the rest is a fixed notice that the emeralds have no cash value
    /// and are bound to this install.
    /// </summary>
    public static string MsgPurchaseInfoText
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Avec cet achat, vous recevrez {0} émeraudes virtuelles. Ceux-ci ne peuvent pas être échangés en argent réel et ne sont valables que pour cette installation d'application.";
                case SystemLanguage.German: return "Mit diesem Kauf, erhälst du {0} virtuelle Smaragde. Diese können nicht zurück in Echtgeld umgetauscht werden und gelten nur für diese App-Installation.";
            }
            return "With this purchase, you will receive {0} virtual emeralds. These can not be exchanged back into real money and are only valid for this app install.";
        }
    }
    /// <summary>
    /// Ad-video texts follow: a title, an unavailability notice and the offer.
    /// </summary>
    public static string MsgVideoAdShowTitle
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Montrer la vidéo promotionnelle";
                case SystemLanguage.German: return "Werbevideo anzeigen";
            }
            return "Show promotional video";
        }
    }
    /// <summary>
    /// Unavailability notice; plain text with no slots.
    /// </summary>
    public static string MsgVideoAdShowFailureText
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "La vidéo promotionnelle est actuellement indisponible";
                case SystemLanguage.German: return "Werbevideo ist zur Zeit nicht verfügbar";
            }
            return "Promotional video is currently unavailable";
        }
    }
    /// <summary>
    /// The reward of 2 emeralds is literal text in every branch, so it does not follow any reward
    /// value set elsewhere.
    /// </summary>
    public static string MsgVideoAdShowText
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Voulez-vous regarder une vidéo promotionnelle? En récompense, vous recevrez 2 émeraudes";
                case SystemLanguage.German: return "Möchtest du ein Werbevideo anschauen? Als Belohnung erhälst du 2 Smaragde";
            }
            return "Would you like to watch a promotional video? As a reward, you will receive 2 emeralds";
        }
    }

    /// <summary>
    /// Buy caption; plain text.
    /// </summary>
    public static string MsgBuy 
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Acheter";
                case SystemLanguage.German: return "Kaufen";
            }
            return "Buy";
        }
    }

    /// <summary>
    /// Returns only the opening "You need", "Du benötigst" or "Tu as besoin" with no slot, so any
    /// count that follows must be appended by the caller.
    /// </summary>
    public static string WorldBorderNeedStars
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French: return "Tu as besoin";
                case SystemLanguage.German: return "Du benötigst";
            }
            return "You need";
        }
    }
}
