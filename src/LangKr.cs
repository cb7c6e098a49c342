/*
 * Supplies the Korean display text by overriding initLang of LangStore, which adds key and string
 * pairs to the inherited words collection that other code reads by key. The constructor is empty,
 * so the entries appear only after initLang runs. The keys and their order match the other
 * non-English classes, so changes to keys have to be made in all of them.
 */
using UnityEngine;

public class LangKr : LangStore
{	

	/// <summary>
	/// Adds no entries; the strings reach words only through initLang.
	/// </summary>
	public LangKr(){
		
	}
	
	/// <summary>
	/// Adds 68 entries, one per distinct key, in the shared non-English order.
	/// </summary>
	public override void initLang(){
		
		words.Add("start", "플레이");
		words.Add("share", "공유");
		words.Add("like", "좋아요");
		words.Add("gshare", "구글+ 공유");
		words.Add("rate", "별점 주기");
		words.Add("100_rubies", "루비 100개");
		words.Add("300_rubies", "루비 300개");
		words.Add("1000_rubies", "루비 1000개");
		words.Add("free_ruby", "무료 루비");
		words.Add("restore_purchase", "구매 복원");
		words.Add("share_for_10_rubies", "이 게임을 공유하고 루비 10개 받기");
		words.Add("like_facebook_10_rubies", "페이스북 페이지 좋아요 누르고 루비 10개 받기");
		words.Add("share_googleplus_10_rubies", "구글+에 이 게임을 공유하고 루비 10개 받기");
		words.Add("rate_us_5_stars_10_rubies", "별점 5개 주고 루비 10개 받기");
		words.Add("10_seconds_more", "10초 더?");
		words.Add("next_level", "다음 레벨");
		words.Add("buy_now", "지금 구입하기");
		words.Add("welcome_to_lucky_shop", "럭키 상점에 오신 것을 환영합니다. 좋은 하루 되세요!");
		words.Add("bomb_intro", "폭탄: 원하는 걸 다 파괴하세요!");
		words.Add("lucky_leaf_intro", "행운의 잎사귀: 모든 미스터리 상자의 가치를 높이세요!");
		words.Add("strength_intro", "힘: 어떤 무거운 금도 빨리 끌어낼 수 있어요!");
		words.Add("gold_boost_intro", "골드 부스트: 모든 금의 가치가 150%만큼 올라갑니다!");
		words.Add("rock_boost_intro", "암석 부스트: 모든 암석의 가치가 두 배로 올라갑니다!");
		words.Add("diamond_boost_intro", "다이아몬드 부스트: 다이아몬드의 가치가 150% 올라갑니다!");
		words.Add("extra_time_intro", "추가시간: 15초 동안 금을 더 켈 수 있습니다!");
		words.Add("buy_any_to_remove_ads", "(*) 루비 팩을 사시면 광고를 안 보셔도 됩니다!");
		words.Add("welcome_to_our_free_place", "무료 존에 오신 것을 환영합니다!");
		words.Add("watch_video", "비디오 보기");
		words.Add("5_rubies", "루비 5개");
		words.Add("try_again", "다시 시도하기");
		words.Add("paused", "정지됨");
		words.Add("your_score", "점수");
		words.Add("game_over", "게임 오버!");
		words.Add("goal", "목표");
		words.Add("level", "레벨");
		words.Add("you_won", "승리!");
		words.Add("thank_you", "감사합니다!");
		words.Add("best_score", "최고 점수");
		words.Add("gift_intro_text", "+30 루비 선물이 있습니다.\n별점과 리뷰를 남기고 선물을 받아 가세요.");
		words.Add("add_30_rubies", "+30 루비");
		words.Add("thank_you_for_rubies", "대단히 감사합니다!\n루비 30개를 획득하셨습니다.");
		words.Add("classic", "클래식");
		words.Add("challenge", "첼린지");
		words.Add("adventure", "어드벤처");
		// Korean word order puts {1} before {0}, yet the arguments still go in the same order as
		// in every other language. string.Format(text, 50, 30) gives 30초 안에 50개의 코인을 모으세요, because
		// the index in the braces picks the argument, not its position in the text.
		words.Add("collect_x_coins", "{1}초 안에 {0}개의 코인을 모으세요");
		// Same reordering as collect_x_coins: {1} takes the seconds and {0} the coin count.
		words.Add("you_got_x_coins", "{1}초 안에 {0}개의 코인을 모았습니다");
		words.Add("you_need_x_coins", "이 레벨을 넘어가려면 {0}개의 코인이 필요합니다.");
		words.Add("level_cleared", "레벨 클리어!");
		words.Add("level_fail", "레벨 실패!");
		words.Add("daily_gift", "오늘의 선물");
		words.Add("daily_rewards", "오늘의 보상");
		words.Add("claim_reward", "보상받기");
		// The number comes before the word, so 3 gives 3일.
		words.Add("day_num", "{0}일");
		words.Add("you_got_x_coins_rewards", "루비 {0}개가 있습니다.");
		words.Add("close", "닫기");
		words.Add("return_in_x_to_claim", "{0} 반납하고 보상받기");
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
		// Found only under the exact key spelling netowrk_not_found.
		words.Add("netowrk_not_found", "Network not found!");
		words.Add("auto_matching", "Auto-Matching...");
    }
}
