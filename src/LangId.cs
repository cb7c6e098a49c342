/*
 * Supplies the Indonesian display text by overriding initLang of LangStore, which adds key and
 * string pairs to the inherited words collection for other code to read by key. Nothing happens in
 * the constructor, so the table stays without these entries until initLang is called. The key list
 * and its order match the Spanish, Hungarian, Korean and Polish classes, so a key changed in one
 * of them must change in all five.
 */
using UnityEngine;

public class LangId : LangStore
{	

	/// <summary>
	/// Adds no entries; words gets these strings only once initLang runs.
	/// </summary>
	public LangId(){
		
	}
	
	/// <summary>
	/// Adds 68 entries under distinct keys, in the same order as the other non-English classes.
	/// </summary>
	public override void initLang(){
	
		words.Add("start", "MAIN");
		words.Add("share", "Bagikan");
		words.Add("like", "Like");
		words.Add("gshare", "G+ Share");
		words.Add("rate", "Nilai");
		words.Add("100_rubies", "100 batu rubi");
		words.Add("300_rubies", "300 batu rubi");
		words.Add("1000_rubies", "1000 batu rubi");
		words.Add("free_ruby", "Batu rubi gratis");
		words.Add("restore_purchase", "KEMBALIKAN PEMBELIAN");
		words.Add("share_for_10_rubies", "Bagikan permainan kami untuk 10 batu rubi");
		words.Add("like_facebook_10_rubies", "Like halaman facebook kami untuk 10 batu rubi");
		words.Add("share_googleplus_10_rubies", "Bagikan kami di Google+ untuk 10 batu rubi");
		words.Add("rate_us_5_stars_10_rubies", "Nilai kami 5 untuk 10 batu rubi");
		words.Add("10_seconds_more", "10 detik lagi?");
		words.Add("next_level", "Level berikutnya");
		words.Add("buy_now", "Beli sekarang");
		words.Add("welcome_to_lucky_shop", "Selamat Datang di Toko Keberuntungan kami. Semoga hari Anda menyenangkan!");
		words.Add("bomb_intro", "Bom: untuk menghancurkan apa pun yang Anda inginkan!");
		words.Add("lucky_leaf_intro", "Daun keberuntungan: membuat semua nilai kotak misteri menjadi lebih tinggi!");
		words.Add("strength_intro", "Kekuatan: Anda akan lebih kuat untuk menarik setiap emas berat dengan lebih cepat!");
		words.Add("gold_boost_intro", "Peningkatan Emas: Emas akan mendapatkan nilai 150%!");
		words.Add("rock_boost_intro", "Peningkatan Batu: Batu akan mendapatkan nilai ganda!");
		words.Add("diamond_boost_intro", "Peningkatan Berlian: Berlian akan mendapatkan nilai 150%!");
		// Holds a double space between waktu and lebih, which shows as a wider gap when the text
		// is drawn.
		words.Add("extra_time_intro", "Waktu ekstra: Anda akan mendapatkan waktu  lebih selama 15 detik untuk mengambil lebih banyak emas!");
		words.Add("buy_any_to_remove_ads", "(*) Beli paket batu rubi manapun akan mencakup MENGHILANGAN IKLAN!");
		words.Add("welcome_to_our_free_place", "Selamat Datang di TEMPAT GRATIS kami!");
		words.Add("watch_video", "Tonton video");
		words.Add("5_rubies", "5 batu rubi");
		words.Add("try_again", "Coba lagi");
		words.Add("paused", "BERHENTI");
		words.Add("your_score", "Nilai Anda");
		words.Add("game_over", "PERMAINAN SELESAI!");
		words.Add("goal", "TUJUAN");
		words.Add("level", "LEVEL");
		words.Add("you_won", "ANDA MENANG!");
		words.Add("thank_you", "Terima kasih!");
		words.Add("best_score", "Skor terbaik");
		// The \n splits the gift message across two lines; the Hungarian value for this key has no
		// such break.
		words.Add("gift_intro_text", "Anda memiliki hadiah 30 batu rubi GRATIS. \nMohon berikan nilai dan tinjau permainan kami untuk mendapatkannya.");
		words.Add("add_30_rubies", "+30 batu rubi");
		words.Add("thank_you_for_rubies", "Terima kasih banyak!\nAnda mendapat 30 batu rubi");
		words.Add("classic", "KLASIK");
		words.Add("challenge", "TANTANGAN");
		words.Add("adventure", "PETUALANGAN");
		// {0} takes the coin count and {1} the seconds; string.Format(text, 50, 30) gives
		// Kumpulkan 50 koin dalam 30 detik.
		words.Add("collect_x_coins", "Kumpulkan {0} koin dalam {1} detik");
		words.Add("you_got_x_coins", "Anda punya {0} koin dalam {1} detik");
		words.Add("you_need_x_coins", "Anda perlu lebih dari {0} koin untuk melewati tingkat ini");
		words.Add("level_cleared", "LEVEL SELESAI!");
		words.Add("level_fail", "LEVEL GAGAL!");
		words.Add("daily_gift", "Hadiah harian");
		words.Add("daily_rewards", "IMBALAN HARIAN");
		words.Add("claim_reward", "Klaim Imbalan");
		// Its single {0} slot takes the day number: 3 gives Hari 3.
		words.Add("day_num", "Hari {0}");
		words.Add("you_got_x_coins_rewards", "Anda punya {0} rubi");
		words.Add("close", "Tutup");
		words.Add("return_in_x_to_claim", "Kembali di {0} Untuk mengklaim hadiah Anda");
		// From here on the values are English text, the same as for these keys in the other
		// non-English classes.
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
		// Reached only through the exact key spelling netowrk_not_found.
		words.Add("netowrk_not_found", "Network not found!");
		words.Add("auto_matching", "Auto-Matching...");
    }
}
