/*
 * Supplies the Hungarian display text by overriding initLang of LangStore, which adds key and
 * string pairs to the inherited words collection. Other code reads them by key. The constructor
 * adds nothing, so the entries exist only after initLang runs. It uses the same 68 keys, in the
 * same order, as the Spanish, Indonesian, Korean and Polish classes, so those classes must change
 * together when a key changes.
 */
using UnityEngine;

public class LangHu : LangStore
{	

	/// <summary>
	/// Adds no entries; words gets the Hungarian strings only through initLang.
	/// </summary>
	public LangHu(){
		
	}
	
	/// <summary>
	/// Adds one entry for each of 68 distinct keys, in the order the other non-English classes use.
	/// </summary>
	public override void initLang(){
	
		words.Add("start", "JÁTÉK");
		words.Add("share", "Megosztás");
		words.Add("like", "Tetszik");
		words.Add("gshare", "G+ Megosztás");
		words.Add("rate", "Értékelés");
		words.Add("100_rubies", "100 rubint");
		words.Add("300_rubies", "300 rubint");
		words.Add("1000_rubies", "1000 rubint");
		words.Add("free_ruby", "Ingyen rubint");
		words.Add("restore_purchase", "VÁSÁRLÁS VISSZÁLLÍTÁSA");
		words.Add("share_for_10_rubies", "Oszd meg a játékot 10 rubintért");
		words.Add("like_facebook_10_rubies", "Like-old a Facebook oldalunkat 10 rubintért");
		words.Add("share_googleplus_10_rubies", "Ossz meg minket a Google+-on 10 rubintért");
		words.Add("rate_us_5_stars_10_rubies", "Értekelj minket 5 csillaggal 10 rubintért");
		words.Add("10_seconds_more", "Még 10 másodperc?");
		words.Add("next_level", "Következő szint");
		words.Add("buy_now", "Vásárlás Most");
		words.Add("welcome_to_lucky_shop", "Üdv a Szerencsések Boltjában. Reméljük, jól telik a napod!");
		words.Add("bomb_intro", "Bomba: semmisíts meg bármit, amit kell!");
		words.Add("lucky_leaf_intro", "Szerencsés Levél: ruházz fel valamennyi rejtélyes dobozt magasabb értékkel!");
		words.Add("strength_intro", "Erő: erősebb leszel, hogy gyorsabban húzhasd a nehéz aranyat!");
		words.Add("gold_boost_intro", "Extra Arany: Az arany értéke 150%-ra nő!");
		words.Add("rock_boost_intro", "Extra Kő: A kő értéke kétszeresére nő!");
		words.Add("diamond_boost_intro", "Extra Gyémánt: A gyémánt értéke 150%-ra nő!");
		words.Add("extra_time_intro", "Extra Idő: 15 másodperccel többet kapsz, hogy még több aranyat termelhess ki!");
		words.Add("buy_any_to_remove_ads", "(*) Vásárolj bármilyen rubintcsomagot, mely tartalmazza a HIRDETÉSEK ELTÁVOLÍTÁSÁT!");
		words.Add("welcome_to_our_free_place", "Üdv az INGYENES RÉSZNÉL!");
		words.Add("watch_video", "Videó megtekintése");
		words.Add("5_rubies", "5 rubint");
		words.Add("try_again", "Megpróbálom újra");
		words.Add("paused", "SZÜNET");
		words.Add("your_score", "A pontszámod");
		words.Add("game_over", "A JÁTÉKNAK VÉGE");
		words.Add("goal", "CÉL");
		words.Add("level", "SZINT");
		words.Add("you_won", "NYERTÉL!");
		words.Add("thank_you", "Köszönjük!");
		words.Add("best_score", "A legmagasabb pontszám");
		words.Add("gift_intro_text", "Ajándék +30 rubint INGYEN. Kérjük értékeld a játékot, hogy megkaphasd.");
		words.Add("add_30_rubies", "+30 rubint");
		words.Add("thank_you_for_rubies", "Nagyon szépen köszönjük! Íme a +30 rubint.");
		words.Add("classic", "KLASSZIKUS");
		words.Add("challenge", "KIHÍVÁS");
		words.Add("adventure", "KALAND");
		// The placeholders keep the order used in the other languages: with string.Format(text,
		// 50, 30) this becomes Gyűjts össze 50 pénzérmét 30 másodperc alatt.
		words.Add("collect_x_coins", "Gyűjts össze {0} pénzérmét {1} másodperc alatt");
		// Same argument order as collect_x_coins: the coin count first, the seconds second.
		words.Add("you_got_x_coins", "{0} pénzérmét gyűjtöttél {1} másodperc alatt");
		words.Add("you_need_x_coins", "Még {0} pénzérmére van szükséged, hogy átjuss ezen a szinten");
		words.Add("level_cleared", "SZINT TELJESÍTVE!");
		words.Add("level_fail", "A SZINT NEM SIKERÜLT!");
		words.Add("daily_gift", "Napi Ajándék");
		words.Add("daily_rewards", "NAPI JUTALMAK");
		words.Add("claim_reward", "Vedd át a jutalmad");
		// The number follows the word here, so 3 gives Nap 3.
		words.Add("day_num", "Nap {0}");
		words.Add("you_got_x_coins_rewards", "{0} rubintot szerezték");
		words.Add("close", "Bezárás");
		// Unlike the other languages, a word for seconds follows {0} here, so an argument that
		// already carries its own unit would show the unit twice.
		words.Add("return_in_x_to_claim", "Térj vissza {0} másodpercen belül hogy átvedd a jutalmad");
		// The remaining values are English text, the same as in the other non-English classes.
		words.Add("sending_information", "Sending information...");
		words.Add("password_must_5", "Password must be greater than 5 characters");
		words.Add("username_must_5", "Username must be greater than 5 characters");
		words.Add("invalid_email_address", "Invalid email address!");
		words.Add("account", "ACCOUNT");
		words.Add("login", "LOGIN");
		words.Add("register", "REGISTER");
		words.Add("account_prefix", "Account: ");
		words.Add("login_is_require_to", "(*) Login/Register is required in order to restore your purchase and account data");
		words.Add("network_error_please_check", "Network error! Please check your internet connection!");
		// A lookup must use the exact spelling netowrk_not_found to reach this entry.
		words.Add("netowrk_not_found", "Network not found!");
		words.Add("auto_matching", "Auto-Matching...");
    }
}
