/*
 * Supplies the translation packs that Lang loads and the button that switches between them. Each
 * LangStore subclass fills its own words dictionary in initLang; Lang creates a fresh pack for the
 * chosen code, calls initLang once and copies the entries into its table. The packs for pt, ru, th
 * and tr fill one shared key set, while LangVi uses keys of its own. LanguageOptionButton sits on
 * a language entry in the options panel: on Start it makes the button for the active code
 * non-interactable, and when clicked it switches Lang to its code, refreshes the UI and closes the
 * panel through LanguageOptionUI.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base pack with an empty initLang, so a plain LangStore adds no entries; each language has to
/// override initLang to fill words.
/// </summary>
public class LangStore
{
    /// <summary>
    /// Keys must match across packs for the same text to switch language; a key missing from a pack
    /// makes Lang.getText return the key itself.
    /// </summary>
    public Dictionary<string, string> words = new Dictionary<string, string>();

    public LangStore() { }

    /// <summary>
    /// Called once per pack instance by Lang.initLanguageWithCode; because the overrides use
    /// Dictionary.Add, running one a second time on the same instance throws ArgumentException at
    /// the first repeated key, as does a key written twice within one override, and nothing in
    /// initLanguageWithCode catches it.
    /// </summary>
    public virtual void initLang()
    {
    }
}

/// <summary>
/// Portuguese pack chosen for code "pt"; its keys form the set that LangRu, LangTh and LangTr also
/// fill, so switching among those four replaces every entry of that set.
/// </summary>
public class LangPt : LangStore 
{
    public LangPt() : base(){ }

    public override void initLang()
    {
        words.Add("start", "COMEÇAR");
        words.Add("share", "Partilhar");
        words.Add("like", "Gostar");
        words.Add("gshare", "G+ Partilha");
        words.Add("rate", "Avalie");
        words.Add("100_rubies", "100 rubis");
        words.Add("300_rubies", "300 rubis");
        words.Add("1000_rubies", "1000 rubis");
        words.Add("free_ruby", "Rubis grátis");
        words.Add("restore_purchase", "RESTAURAR COMPRA");
        words.Add("share_for_10_rubies", "Compartilhe nosso jogo por 10 rubis");
        words.Add("like_facebook_10_rubies", "Curta nossa página de Facebook por 10 rubis");
        words.Add("share_googleplus_10_rubies", "Partilhe-nos em Google+ por 10 rubis");
        words.Add("rate_us_5_stars_10_rubies", "Avalie-nos 5 estrelas por 10 rubis");
        words.Add("10_seconds_more", "Mais 10 segundos?");
        words.Add("next_level", "Nível Seguinte");
        words.Add("buy_now", "Comprar Agora");
        words.Add("welcome_to_lucky_shop", "Bem-vindo a nossa Loja da Sorte. Espero que tenha um ótimo dia!");
        words.Add("bomb_intro", "Bomba: para destruir qualquer coisa que precise!");
        words.Add("lucky_leaf_intro", "Folha da Sorte: torne todas as caixas mistério mais valiosas!");
        words.Add("strength_intro", "Força: você ficará mais forte para puxar qualquer ouro pesado mais rapidamente!");
        // The numbers inside these intro texts, such as 150 % and 15 seconds, are plain display
        // text that no code here reads, so changing a boost's value elsewhere also means editing
        // these strings in every pack.
        words.Add("gold_boost_intro", "Reforço de Ouro: Ouro aumentará 150 % seu valor!");
        words.Add("rock_boost_intro", "Reforço de Rocha: Rocha dobrará seu valor!");
        words.Add("diamond_boost_intro", "Reforço de Diamante: Diamante aumentará 150 % seu valor!");
        words.Add("extra_time_intro", "Tempo extra: Você vai ter mais 15 segundos para extrair mais ouro!");
        words.Add("buy_any_to_remove_ads", "(*) A compra de qualquer pack de rubis incluirá a REMOÇÃO DE ANÚNCIOS!");
        words.Add("welcome_to_our_free_place", "Bem-vindo a nosso LUGAR GRATUITO!");
        words.Add("watch_video", "Assitir vídeo");
        words.Add("5_rubies", "5 rubis");
        words.Add("try_again", "Tentar Novamente");
        words.Add("paused", "PAUSA");
        words.Add("your_score", "Sua Pontuação");
        words.Add("game_over", "FIM DE JOGO!");
        words.Add("goal", "OBJETIVO");
        words.Add("level", "NÍVEL");
        words.Add("you_won", "VOCÊ GANHOU!");
        words.Add("thank_you", "Obrigado!");
        words.Add("best_score", "Melhor Pontuação");
        // The \n escape becomes a real line break in the value, which a Unity UI Text draws as a
        // second line.
        words.Add("gift_intro_text", "Você tem um presente com +30 Rubis GRÁTIS. \nAvalie nosso jogo e receberá.");
        words.Add("add_30_rubies", "+30 rubis");
        words.Add("thank_you_for_rubies", "Muito obrigado! \nGanhou 30 rubis ");
        words.Add("classic", "CLÁSSICO");
        words.Add("challenge", "DESAFIO");
        words.Add("adventure", "AVENTURA");
        // Placeholders {0} and {1} are positional format slots; callers must pass the count first
        // and the seconds second, for example 500 and 60 giving "Colete 500 moedas em 60 segundos".
        words.Add("collect_x_coins", "Colete {0} moedas em {1} segundos");
		// Same argument order as collect_x_coins, count as {0} and seconds as {1}: 120 and 45 give
		// "Você obteve 120 moedas em 45 segundos".
		words.Add("you_got_x_coins", "Você obteve {0} moedas em {1} segundos");
		// Takes one argument: 30 yields "Você precisa de mais 30 moedas para passar de nivel"; if
		// formatted with string.Format, extra arguments are ignored but a missing one throws
		// FormatException.
		words.Add("you_need_x_coins", "Você precisa de mais {0} moedas para passar de nivel");
		words.Add("level_cleared", "PASSOU DE NÍVEL!");
		words.Add("level_fail", "FRACASSOU!");
		words.Add("daily_gift", "Presente Diário");
		words.Add("daily_rewards", "RECOMPENSAS DIÁRIAS");
		words.Add("claim_reward", "Resgatar Recompensas");
		// Only {0} is present, so a day index of 3 gives "Dia 3".
		words.Add("day_num", "Dia {0}");
		// 25 gives "Você obteve 25 rubis".
		words.Add("you_got_x_coins_rewards", "Você obteve {0} rubis");
		words.Add("close", "Fechar");
		// {0} is inserted as given with no unit around it, so any unit has to come from the
		// caller's value.
		words.Add("return_in_x_to_claim", "Volte em {0} para resgatar recompensas");
        words.Add("sending_information", "Sending information...");
        words.Add("password_must_5", "Password must be greater than 5 characters");
        words.Add("username_must_5", "Username must be greater than 5 characters");
        words.Add("invalid_email_address", "Invalid email address!");
        words.Add("account", "ACCOUNT");
        words.Add("login", "LOGIN");
        words.Add("register", "REGISTER");
        // The trailing space after the colon is part of the value, so a caller can append the
        // account name directly.
        words.Add("account_prefix", "Account: ");
        words.Add("login_is_require_to", "(*) Login/Register is required in order to restore your purchase and account data");
        words.Add("network_error_please_check", "Network error! Please check your internet connection!");
        // Keys are matched exactly and case-sensitively, so a lookup has to use netowrk_not_found
        // as it is written here.
        words.Add("netowrk_not_found", "Network not found!");
        words.Add("auto_matching", "Auto-Matching...");
    }

}



/// <summary>
/// Russian pack for code "ru", filling the same keys as LangPt in the same order.
/// </summary>
public class LangRu : LangStore
{

    public LangRu() : base() { }

    public override void initLang()
    {
        words.Add("start", "СТАРТ");
        words.Add("share", "Поделиться");
        words.Add("like", "Мне нравится");
        words.Add("gshare", "Рассказать в G+ ");
        words.Add("rate", "Ставка");
        words.Add("100_rubies", "100 рубинов");
        words.Add("300_rubies", "300 рубинов");
        words.Add("1000_rubies", "1000 рубинов");
        words.Add("free_ruby", "Бесплатный рубин");
        words.Add("restore_purchase", "ВОССТАНОВИТЬ ПОКУПКИ");
        words.Add("share_for_10_rubies", "Расскажите о нашей игре за 10 рубинов");
        words.Add("like_facebook_10_rubies", "Поставьте лайк в Фейсбуке за 10 рубинов");
        words.Add("share_googleplus_10_rubies", "Расскажите о нас в Google+ за 10 рубинов");
        words.Add("rate_us_5_stars_10_rubies", "Поставьте нам 5 звезд за 10 рубинов");
        words.Add("10_seconds_more", "Нужно еще 10 секунд?");
        words.Add("next_level", "Следующий уровень");
        words.Add("buy_now", "Купить сейчас");
        words.Add("welcome_to_lucky_shop", "Приветствуем вас в нашем счастливом магазине. Надеемся, что у вас все отлично!");
        words.Add("bomb_intro", "Бомба: уничтожьте все, что вам мешает!");
        words.Add("lucky_leaf_intro", "Счастливый листочек: увеличьте стоимость таинственных коробочек!");
        words.Add("strength_intro", "Сила: вы станете намного сильнее и сможете добывать золото еще быстрее!");
        words.Add("gold_boost_intro", "Ускоритель золота: вы будете добывать 150% золота!");
        words.Add("rock_boost_intro", "Сила камня: стоимость камней увеличится вдвое!");
        words.Add("diamond_boost_intro", "Ускоритель алмазов: вы будете добывать 150% алмазов!");
        words.Add("extra_time_intro", "Дополнительное время: вы получите 15 дополнительных секунд для добычи золота!");
        words.Add("buy_any_to_remove_ads", "(*) Купите любой набор рубинов и ОТКЛЮЧИТЕ РЕКЛАМУ!");
        words.Add("welcome_to_our_free_place", "Добро пожаловать в МИР СВОБОДЫ!");
        words.Add("watch_video", "Посмотреть видео");
        words.Add("5_rubies", "5 рубинов");
        words.Add("try_again", "Попробовать еще раз");
        words.Add("paused", "ПАУЗА");
        words.Add("your_score", "Ваш результат");
        words.Add("game_over", "ИГРА ОКОНЧЕНА!");
        words.Add("goal", "ЦЕЛЬ");
        words.Add("level", "УРОВЕНЬ");
        words.Add("you_won", "ВЫ ПОБЕДИЛИ!");
        words.Add("thank_you", "Спасибо!");
        words.Add("best_score", "Лучший результат");
        words.Add("gift_intro_text", "You have a gift +30 FREE rubies.\nPlease rate and review our game to get it.");
        words.Add("add_30_rubies", "+30 rubies");
        words.Add("thank_you_for_rubies", "Thank you very much!\nYou got +30 rubies");
        words.Add("classic", "КЛАССИКА");
        words.Add("challenge", "ИСПЫТАНИЕ");
        words.Add("adventure", "ПРИКЛЮЧЕНИЕ");
        // Same slots as the Portuguese text: 500 and 60 give "Собрать 500 монет за 60 секунд".
        words.Add("collect_x_coins", "Собрать {0} монет за {1} секунд");
        words.Add("you_got_x_coins", "Вы получили {0} монет за {1} секунд");
        words.Add("you_need_x_coins", "Вам нужно на {0} монет больше, чтобы пройти уровень");
        words.Add("level_cleared", "УРОВЕНЬ РАСЧИЩЕН!");
        words.Add("level_fail", "УРОВЕНЬ ПРОВАЛЕН!");
        words.Add("daily_gift", "Ежедневный подарок");
        words.Add("daily_rewards", "ЕЖЕДНЕВНЫЕ НАГРАДЫ");
        words.Add("claim_reward", "Получить награду");
        words.Add("day_num", "День {0}");
        words.Add("you_got_x_coins_rewards", "Вы получили {0} рубинов");
        words.Add("close", "Закрыть");
        words.Add("return_in_x_to_claim", "Вернитесь через {0}, чтобы получить свои награды");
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
        words.Add("netowrk_not_found", "Network not found!");
        words.Add("auto_matching", "Auto-Matching...");
    }
}



/// <summary>
/// Thai pack for code "th", filling the same keys as LangPt.
/// </summary>
public class LangTh : LangStore
{

    public LangTh() : base() { }

    public override void initLang()
    {
        words.Add("start", "เริ่ม");
        words.Add("share", "แบ่งปัน");
        words.Add("like", "ถูกใจ");
        words.Add("gshare", "แบ่งปัน");
        words.Add("rate", "ให้คะแนน");
        words.Add("100_rubies", "ทับทิม 100 เม็ด");
        words.Add("300_rubies", "ทับทิม 300 เม็ด");
        words.Add("1000_rubies", "ทับทิม 1000 เม็ด");
        words.Add("free_ruby", "ทับทิมฟรี");
        words.Add("restore_purchase", "กู้คืนสิ่งที่เคยซื้อ");
        words.Add("share_for_10_rubies", "แชร์เกมของเราและรับทับทิม 10 เม็ด");
        words.Add("like_facebook_10_rubies", "กดถูกใจหน้า Facebook ของเราและรับทับทิม 10 เม็ด");
        words.Add("share_googleplus_10_rubies", "แชร์เราลง Google+ และรับทับทิม 10 เม็ด");
        words.Add("rate_us_5_stars_10_rubies", "ให้คะแนนเรา 5 ดาวและรับทับทิม 10 เม็ด");
        words.Add("10_seconds_more", "อีก 10 วินาทีไหม?");
        words.Add("next_level", "ด่านต่อไป");
        words.Add("buy_now", "ซื้อตอนนี้");
        words.Add("welcome_to_lucky_shop", "ยินดีต้องรับสู่ร้านโชคดีของเรา หวังว่าวันนี้จะเป็นวันที่ดีนะ!");
        words.Add("bomb_intro", "ระเบิด: พังทุกสิ่งที่คุณต้องการ!");
        words.Add("lucky_leaf_intro", "ใบไม้นำโชค: ทำให้กล่องลึกลับมีมูลค่าเพิ่มขึ้น!");
        words.Add("strength_intro", "ความแข็งแรง: คุณจะแข็งแรงขึ้น และดึงของหนักได้เร็วขึ้น!");
        words.Add("gold_boost_intro", "Gold Boost: ทองมีมูลค่าเพิ่มขึ้น 150%!");
        words.Add("rock_boost_intro", "Rock Boost: หินมีมูลค่าเพิ่มขึ้น 2 เท่า");
        words.Add("diamond_boost_intro", "Diamond Boost: เพชรมีมูลค่าเพิ่มขึ้น 150%!");
        words.Add("extra_time_intro", "เวลาพิเศษ: คุณมีเวลาเพิ่มขึ้น 15 วินาที!");
        words.Add("buy_any_to_remove_ads", "(*) การซื้อทับทิมจะรวมไปถึงการเอาโฆษณาออก!");
        words.Add("welcome_to_our_free_place", "ยินดีต้อนรับสู่ Free Place!");
        words.Add("watch_video", "ดูวิดีโอ");
        words.Add("5_rubies", "ทับทิม 5 เม็ด");
        words.Add("try_again", "ลองใหม่");
        words.Add("paused", "หยุด");
        words.Add("your_score", "คะแนนของคุณ");
        words.Add("game_over", "จบเกม!");
        words.Add("goal", "เป้าหมาย");
        words.Add("level", "ด่าน");
        words.Add("you_won", "คุณชนะ!");
        words.Add("thank_you", "ขอบคุณ!");
        words.Add("best_score", "คะแนนสูงสุด");
        words.Add("gift_intro_text", "คุณได้รับของขวัญ +30 ทับทิม ฟรี.\nกรุณาให้คะแนนและรีวิวเกมของเราเพื่อรับของขวัญ");
        words.Add("add_30_rubies", "+30 ทับทิม");
        words.Add("thank_you_for_rubies", "ขอบคุณมาก!\nคุณได้รับ +30 ทับทิม");
        words.Add("classic", "คลาสสิก");
        words.Add("challenge", "ท้าทาย");
        words.Add("adventure", "พจญภัย");
        // 500 and 60 give "รับ 500 เหรียญในอีก 60 วินาที".
        words.Add("collect_x_coins", "รับ {0} เหรียญในอีก {1} วินาที");
        words.Add("you_got_x_coins", "คุณได้รับ {0} เหรียญใน {1} วินาที");
        words.Add("you_need_x_coins", "ต้องการอีก {0} เหรียญเพื่อผ่านด่านนี้");
        words.Add("level_cleared", "ผ่านด่านแล้ว!");
        words.Add("level_fail", "ไม่ผ่านด่าน!");
        words.Add("daily_gift", "ของขวัญประจำวัน");
        words.Add("daily_rewards", "ของรางวัลประจำวัน");
        words.Add("claim_reward", "รับของรางวัล");
        words.Add("day_num", "วันที่ {0}");
        words.Add("you_got_x_coins_rewards", "ได้รับพลอย {0} เม็ด");
        words.Add("close", "ปิด");
        words.Add("return_in_x_to_claim", "กลับมาในอีก {0} เพื่อรับของรางวัล");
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
        words.Add("netowrk_not_found", "Network not found!");
        words.Add("auto_matching", "Auto-Matching...");
    }
}


/// <summary>
/// Turkish pack for code "tr", filling the same keys as LangPt.
/// </summary>
public class LangTr : LangStore
{

    public LangTr() : base() { }

    public override void initLang()
    {
        words.Add("start", "OYNA");
        words.Add("share", "Paylaş");
        words.Add("like", "Beğen");
        words.Add("gshare", "G+ Paylaş");
        words.Add("rate", "Değerlendir");
        words.Add("100_rubies", "100 yakut");
        words.Add("300_rubies", "300 yakut");
        words.Add("1000_rubies", "1000 yakut");
        words.Add("free_ruby", "Ücretsiz yakut");
        words.Add("restore_purchase", "ALDIKLARINIZI AKTİFLEŞTİR");
        words.Add("share_for_10_rubies", "10 yakut karşılığında oyunumuzu paylaş");
        words.Add("like_facebook_10_rubies", "10 yakut karşılığında Facebook sayfamızı beğen");
        words.Add("share_googleplus_10_rubies", "10 yakut karşılığında Google+’ta paylaş");
        words.Add("rate_us_5_stars_10_rubies", "10 yakut karşılığında bize 5 yıldız ver");
        words.Add("10_seconds_more", "10 saniye eklensin mi?");
        words.Add("next_level", "Bir Sonraki Aşama");
        words.Add("buy_now", "Şimdi Satın Al");
        words.Add("welcome_to_lucky_shop", "Şanslı Mağazasımıza Hoş Geldiniz! İyi günler dileriz!");
        words.Add("bomb_intro", "Bomba: istediğiniz şeyleri yok et!");
        words.Add("lucky_leaf_intro", "Şanslı Yaprak: gizem kutusu daha çok değer kazansın!");
        words.Add("strength_intro", "Güç: ağır altını daha hızlı çekmek için güçleneceksin!");
        // The percent sign needs no escaping in a format string; only braces do, written as {{ and
        // }} when meant literally.
        words.Add("gold_boost_intro", "Altın Artırılması: Altın %150 daha çok değer kazanacaktır!");
        words.Add("rock_boost_intro", "Kaya Artırılması: Kayalar ikiye katlanacaktır!");
        words.Add("diamond_boost_intro", "Elmas Artırılması: Elmas %150 daha çok değer kazanacaktır!");
        words.Add("extra_time_intro", "Zaman Ekle: Daha çok altını kazmak için 15 saniye daha eklenecektir!");
        words.Add("buy_any_to_remove_ads", "(*) REKLAMLARI GİDERMEK için herhangi bir yakut paketini satın al!");
        words.Add("welcome_to_our_free_place", "ÜCRETSİZ YERİMİZE Hoş Geldin!");
        words.Add("watch_video", "Video İzle");
        words.Add("5_rubies", "5 yakut");
        words.Add("try_again", "Tekrar Dene");
        words.Add("paused", "DURAKLATILMIŞ!");
        words.Add("your_score", "Puanız");
        words.Add("game_over", "OYUN BİTTİ!");
        words.Add("goal", "HADEF");
        words.Add("level", "SEVİYE");
        words.Add("you_won", "KAZANDINIZ!");
        words.Add("thank_you", "Teşekkür ederiz!");
        words.Add("best_score", "En İyi Puan ");
        words.Add("gift_intro_text", "Bir hediyeniz var. +30 BEDAVA yakut.\nAlmak için lütfen bizi değerlendirip yorumlayın.");
        words.Add("add_30_rubies", "+30 yakut");
        words.Add("thank_you_for_rubies", "Çok teşekkür ederiz! \n+30 yakut aldınız");
        words.Add("classic", "KLASİK");
        words.Add("challenge", "GÖREV");
        words.Add("adventure", "MACERA");
        // Turkish puts the seconds first, so the slots appear as {1} then {0}; callers still pass
        // the count first, and 500 and 60 give "60 saniyede 500 parayı topla".
        words.Add("collect_x_coins", "{1} saniyede {0} parayı topla");
        // Same reversed slots: 120 and 45 give "45 saniyede 120 parayı topladın".
        words.Add("you_got_x_coins", "{1} saniyede {0} parayı topladın");
        words.Add("you_need_x_coins", "Bu aşamayı atlamak için {0} para lazımdır");
        words.Add("level_cleared", "AŞAMA BAŞARILI");
        words.Add("level_fail", "AŞAMADA BAŞARISIZ");
        words.Add("daily_gift", "Günlük Hediye");
        words.Add("daily_rewards", "GÜNLÜK ÖDÜLLERİ");
        words.Add("claim_reward", "Ödülünü Al");
        // The number comes before the word here, so day 3 gives "3 Gün".
        words.Add("day_num", "{0} Gün");
        // 25 gives "25 yakut aldın".
        words.Add("you_got_x_coins_rewards", "{0} yakut aldın");
        words.Add("close", "Kapat");
        words.Add("return_in_x_to_claim", "Ödüllerini almak için {0}’de dön");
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
        words.Add("netowrk_not_found", "Network not found!");
        words.Add("auto_matching", "Auto-Matching...");
    }
}

/// <summary>
/// Needs a Button component on the same GameObject, and both Lang.instance and
/// LanguageOptionUI.instance set before Start or a click reaches them.
/// </summary>
public class LanguageOptionButton : MonoBehaviour {


    /// <summary>
    /// Its current text is what gets stored in Lang.currentLanguageName when this option is chosen,
    /// so the label should show the language name.
    /// </summary>
    public UnityEngine.UI.Text langTxt;

    /// <summary>
    /// Has to match a case in Lang.initLanguageWithCode, such as "pt"; any other code leaves the
    /// loaded table unchanged when clicked.
    /// </summary>
    public string langcode = "en";

	// Use this for initialization
	void Start () {
        // Lang.instance is assigned in Lang's own Awake; only the option whose code equals the
        // active one is made non-interactable here, and the rest keep whatever interactable state
        // their Button already had.
        if (langcode == Lang.instance.currentLanguageCode)
        {
            setDisable();
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    public void ClickSelect()
    {
        // setLanguage rebuilds the table before updateGUILang so that the refresh reads the new
        // entries.
        Lang.instance.setLanguage(langcode);
        Lang.instance.updateGUILang();
        // The name is taken from the label text, so renaming the label changes the name Lang
        // holds.
        Lang.instance.currentLanguageName = langTxt.text;
        // Sets every option in the panel back to interactable; the next line then disables this
        // one, and LanguageOptionUI collects its buttons on the first such call.
        LanguageOptionUI.instance.enableAllButtons();
        setDisable();
        // ClickCloseMe in LanguageOptionUI runs enableAllButtons again before the base close.
        LanguageOptionUI.instance.ClickCloseMe();
    }


    public void setEnable()
    {
        // Both methods look the Button up with GetComponent on every call; without one on this
        // GameObject the lookup gives null and setting interactable throws.
        GetComponent<UnityEngine.UI.Button>().interactable = true;
        
    }

    public void setDisable()
    {
        GetComponent<UnityEngine.UI.Button>().interactable = false;
      

    }



}

/// <summary>
/// Vietnamese pack for code "vi" with a key set of its own: apart from "share", none of the LangPt
/// keys appear, so with this pack active getText("start") returns "start".
/// </summary>
public class LangVi : LangStore {

   public LangVi()
        : base() { }

   public override void initLang()
    {
        words.Add("loading", "Đang tải...");
        words.Add("accept", "Chấp nhận");
        words.Add("no", "Không");
        words.Add("ready", "Sẵn sàng!!!");
        words.Add("sell", "Bán");
        words.Add("buy", "Mua");
        words.Add("share", "Share");
        words.Add("go", "Quyết thắng!!!");
        words.Add("hold", "Nhấn giử");
        // The numbered families run without gaps: tutor_0 to tutor_6, begin_0 to begin_4, rating_0
        // to rating_2, victory_0 to victory_3 and share_0 to share_3; a key past the end, such as
        // "tutor_7", has no entry and getText returns that key itself.
        words.Add("tutor_0", "I can't save the world alone, I need you by my side. -Press Button to attack!-");
        words.Add("tutor_1", "Good! it's an easy one.");
        words.Add("tutor_2", "We can dash through an enemy and deal damage on it. -Press Dragon Dash skill");
        words.Add("tutor_3", "The enemy still behind us. Swipe left to turn back and kill them");
        words.Add("tutor_4", "Swipe right to go on");
        // The \" escapes place literal double quotes around the skill name inside the value.
        words.Add("tutor_5", "My \"Wind Blade\" is ready!");
        words.Add("tutor_6", "Noting is impossible! All must die beneath my feet!");
        words.Add("begin_0", "Cái gì to thì ngon");
        words.Add("begin_1", "Tập trung nào!");
        words.Add("begin_2", "Lúc quái vật đang trên không thì \"chém gió\" có thể tăng damage lên gấp 2 3 lần");
        words.Add("begin_3", "Thần chết thường hiện diện trong bóng đêm");
        words.Add("begin_4", "Ước gì gặp được con nhện to hôm nay");
        words.Add("rating_0", "Do you enjoy the game's fighting style?");
        words.Add("rating_1", "Do you enjoy the combos in game?");
        words.Add("rating_2", "This game is too hard but you love it?");
        words.Add("victory_0", "I want farm more coin before we get back town.");
        words.Add("victory_1", "Money! Money! Money!");
        words.Add("victory_2", "We can go further to be rich.");
        words.Add("victory_3", "Dead? No it's not today.");

        words.Add("you_are_dead_on_mission", "Bạn đã chết");
        words.Add("revive", "Hồi sinh");

        words.Add("task_completion", "Nhiệm vụ:");
        words.Add("experience_gained", "Xp đạt được:");
        words.Add("total_gold_and_material_earn", "Tổng tiền và nguyên liệu tìm dược:");
        words.Add("looted", "Chiến lợi phẩm:");
        words.Add("lost_all_looted_items", "Mất toàn bộ chiến lợi phẩm");
        words.Add("you_have_completed_the_mission", "Chúc mừng bạn đã hoàn thành nhiệm vụ");
        // <size=24> is Unity rich-text markup that a UI Text with rich text enabled draws at size
        // 24; the leading spaces are part of the value and shift the lines sideways.
        words.Add("back_town", "      Về nhà\n      <size=24>(Victory)</size>");
        // The spaces before the newline and at the end are kept as written, so trimming them
        // changes the layout.
        words.Add("keep_going", "Đi tiếp      \n<size=24>(chết = thua)</size>       ");

        words.Add("inventory", "Túi đồ");
        words.Add("looted_bag", "Chiến lợi phẩm");
        words.Add("surrender", "Đầu hàng");
        words.Add("use", "Dùng");
        words.Add("take_all", "Lấy hết");
        words.Add("inventory_full", "Your inventory is full!");
        words.Add("research_points", "Research points:");
        words.Add("mission_village_is_hungry", "Mission: Village is hungry");
        words.Add("mission_subtile", "You need to bring enough food to your village");
        words.Add("healing_pool", "Healing Pool");
        words.Add("heal", "Heal");
        words.Add("fill_pool", "Fill Pool");
        words.Add("free_fill", "Free fill");
        words.Add("play_ads", "Play ads");
        words.Add("merchant", "Merchant");
        words.Add("chest_of_the_village", "Chest of the Village");
        words.Add("blacksmith", "Blacksmith");
        words.Add("upgrade", "Upgrade");
        words.Add("success_rate", "Success rate");
        words.Add("character", "Character");
        words.Add("embrak_shop", "Embrak Shop");
        // A <color> tag is nested inside <size>, and they close in reverse order, </color> before
        // </size>, which rich text needs in order to parse them.
        words.Add("prepare_yourself", "Prepare yourself <size=24><color=#f1ba77>\nBest survival is never go with empty hands</color></size>");
        words.Add("warning_no_hp", "You don't have any Hp potion");

        words.Add("upgrade_tutor_mess_1", "Add a equipment to upgrade");
        words.Add("upgrade_tutor_mess_2", "Add a equipment as material");

        words.Add("upgrade_fail", "Upgrade Fail!");
        words.Add("you_dont_have_enough_material", "You don't have enough material");
        words.Add("you_dont_have_enough_coins", "You don't have enough coins");
        words.Add("you_dont_have_enough_coins_to_upgrade_this_item", "You don't have enough coins to upgrade this item");
        words.Add("you_dont_have_enough_gems", "You don't have enough gems");

        words.Add("purchase_fail", "Purchase fail!");

        words.Add("you_dont_have_enough_coins_to_fill_the_pool", "You don't have enough coins to fill the pool");
        words.Add("share_fail", "We out of revive potion today, let's be the first one on tomorrow \n Your reward + 500 coins.");
        words.Add("unlucky_fellow", "Unlucky fellow!");
        words.Add("share_0", "The game's fighting style is very good!");
        words.Add("share_1", "How awesome the combos and skills!");
        words.Add("share_2", "Best survival combo fighting ever!");
        words.Add("share_3", "The Boss is very smart and I love it!");

        // Capacity rises by 250 per entry, from 500 in healing_pool_1 to 1500 in healing_pool_5;
        // these numbers are plain text that no code here reads.
        words.Add("healing_pool_1","- Increase capacity to 500. \n- Keep same price to full fill the pool");
        words.Add("healing_pool_2", "- Increase capacity to 750. \n- Keep same price to full fill the pool");
        words.Add("healing_pool_3", "- Increase capacity to 1000. \n- Keep same price to full fill the pool");
        words.Add("healing_pool_4", "- Increase capacity to 1250. \n- Keep same price to full fill the pool");
        words.Add("healing_pool_5", "- Increase capacity to 1500. \n- Keep same price to full fill the pool");
    }


}
