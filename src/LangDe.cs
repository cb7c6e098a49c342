/*
 * Fills the inherited words table with German display text, one entry per key, when initLang runs;
 * some entries, such as the gift, login and network messages, hold English text instead.
 */
using UnityEngine;
public class LangDe : LangStore {
	/// <summary>
	/// Each key is written as it stands, including spellings such as netowrk_not_found, since the
	/// key and not the text names each entry.
	/// </summary>
	public override void initLang () {
		words.Add("start","START");
		words.Add("share","Teilen");
		words.Add("like","Like");
		words.Add("gshare","G+ Teilen");
		words.Add("rate","Rate");
		words.Add("100_rubies","100 Rubine");
		words.Add("300_rubies","300 Rubine");
		words.Add("1000_rubies","1000 Rubine");
		words.Add("free_ruby","Kostenloser Rubin");
		words.Add("restore_purchase","KAUF WIEDERHERSTELLEN");
		words.Add("share_for_10_rubies","Teile unser Spiel für 10 Rubine");
		words.Add("like_facebook_10_rubies","Like unsere Facebookseite für 10 Rubine");
		words.Add("share_googleplus_10_rubies","Teile uns auf Google+ für 10 Rubine");
		words.Add("rate_us_5_stars_10_rubies","Bewerte uns mit 5 Sternen für 10 Rubine");
		words.Add("10_seconds_more","10 weitere Sekunden?");
		words.Add("next_level","Nächstes Level");
		words.Add("buy_now","Jetzt Kaufen");
		words.Add("welcome_to_lucky_shop","Willkommen zu unserem Lucky Shop.Wir hoffen, dass du einen schönen Tag hast!");
		words.Add("bomb_intro","Bombe: um zu zerstören, was auch immer du brauchst!");
		words.Add("lucky_leaf_intro","Glücksblatt: mache alle geheimnisvollen Boxen wertvoller!");
		words.Add("strength_intro","Stärke: du wirst stärker sein und schweres Gold schneller anziehen können!");
		// The percentages and second counts in these intro texts are fixed wording, not read from
		// game values, so they change only here.
		words.Add("gold_boost_intro","Gold Boost: Gold wird 150% an Wert haben!");
		words.Add("rock_boost_intro","Felsen Boost: Felsen wird doppelten Wert haben!");
		words.Add("diamond_boost_intro","Diamant Boost: Diamant wird 150% an Wert haben!");
		words.Add("extra_time_intro","Extra Zeit: Du wirst 15 Sekunden mehr für mehr Gold bekommen!");
		words.Add("buy_any_to_remove_ads","(*) Jegliches Rubin-Paket wird WERBEANZEIGEN ENTFERNEN beinhalten!");
		words.Add("welcome_to_our_free_place","Willkommen zu unserem FREE PLACE!");
		words.Add("watch_video","Video ansehen");
		words.Add("5_rubies","5 Rubine");
		words.Add("try_again","TErneut versuchen");
		words.Add("paused","PAUSIERT");
		words.Add("your_score","Deine Punktzahl");
		words.Add("game_over","SPIEL VORBEI!");
		words.Add("goal","TREFFER");
		words.Add("level","LEVEL");
		words.Add("you_won","DU HAST GEWONNEN!");
		words.Add("thank_you","Danke!");
		words.Add("best_score","Beste Punktzahl");
		// The \n splits the message onto two lines, and the 30 is part of the text rather than a
		// slot, as in the next two entries.
		words.Add("gift_intro_text","You have a gift +30 FREE rubies.\nPlease rate and review our game to get it.");
		words.Add("add_30_rubies","+30 rubies");
		words.Add("thank_you_for_rubies","Thank you very much!\nYou got +30 rubies");
		words.Add("classic","KLASSISCH");
		words.Add("challenge","CHALLENGE");
		words.Add("adventure","ABENTEUER");
		// {0} and {1} are format slots: {0} takes the coin count and {1} the seconds, in that
		// order, matching the English key.
		words.Add("collect_x_coins","Sammle {0} Münzen in {1} Sekunden");
		words.Add("you_got_x_coins","Du erhieltst {0} Münzen in {1} Sekunden");
		// {0} is the number of coins still missing for the level.
		words.Add("you_need_x_coins","Du brauchst {0} Münzen mehr, um über dieses Level zu kommen");
		words.Add("level_cleared","LEVEL GESCHAFFT!");
		words.Add("level_fail","LEVEL FEHLGESCHLAGEN!");
		words.Add("daily_gift","Tägliches Geschenk");
		words.Add("daily_rewards","TÄGLICHE GESCHENKE");
		words.Add("claim_reward","Geschenk annehmen");
		// {0} is the day number shown on each daily reward.
		words.Add("day_num","Tag {0}");
		words.Add("you_got_x_coins_rewards","Du erhieltst {0} Rubine");
		words.Add("close","Schließen");
		// {0} is the only slot here; the words around it stay fixed.
		words.Add("return_in_x_to_claim","Zurück zu {0} um deine Geschenke anzunehmen");
		words.Add("sending_information","Sending information...");
		words.Add("password_must_5","Password must be greater than 5 characters");
		words.Add("username_must_5","Username must be greater than 5 characters");
		words.Add("invalid_email_address","Invalid email address!");
		words.Add("account","ACCOUNT");
		words.Add("login","LOGIN");
		words.Add("register","REGISTER");
		// The trailing space keeps any text appended after the prefix separated from the colon.
		words.Add("account_prefix","Account: ");
		words.Add("login_is_require_to","(*) Login/Register is required in order to restore your purchase and account data");
		words.Add("network_error_please_check","Network error! Please check your internet connection!");
		// The key spelling here is kept as it stands, so any lookup must use the same spelling.
		words.Add("netowrk_not_found","Network not found!");
		words.Add("auto_matching","Auto-Matching...");
	}
}
