/// <summary>
/// French pack, with the same keys as the Portuguese one.
/// </summary>
public class LangFr : LangStore
{
    /// <summary>
    /// The constructor only calls the base constructor; the French texts are added in initLang.
    /// </summary>
    public LangFr() : base() { }

    /// <summary>
    /// Pairs each text key with its French wording in words. A label asks for its text by key, so
    /// these keys must match the keys set on the labels character for character, even where a key
    /// reads oddly.
    /// </summary>
    public override void initLang()
    {
        words.Add("start", "COMMENCER");
        words.Add("share", "Partager");
        words.Add("like", "J'aime");
        words.Add("gshare", "Partager sur G+");
        words.Add("rate", "Noter");
        // These keys begin with digits, which are part of the key itself; the amounts in the
        // French text must agree with what the matching purchase gives.
        words.Add("100_rubies", "100 rubis");
        words.Add("300_rubies", "300 rubis");
        words.Add("1000_rubies", "1000 rubis");
        words.Add("free_ruby", "Rubis gratuits");
        words.Add("restore_purchase", "RESTAURER L'ACHAT");
        words.Add("share_for_10_rubies", "Partagez notre jeu pour 10 rubis");
        words.Add("like_facebook_10_rubies", "Aimez notre page Facebook pour 10 rubis");
        words.Add("share_googleplus_10_rubies", "Partagez-nous sur Google+ pour 10 rubis");
        words.Add("rate_us_5_stars_10_rubies", "Donnez-nous 5 étoiles pour 10 rubis");
        words.Add("10_seconds_more", "10 secondes de plus ?");
        words.Add("next_level", "Niveau suivant");
        words.Add("buy_now", "Acheter");
        words.Add("welcome_to_lucky_shop", "Bienvenue dans notre Boutique de la Chance. Bonne journée !");
        words.Add("bomb_intro", "Bombe : pour détruire tout ce qu'il faut !");
        words.Add("lucky_leaf_intro", "Feuille de la chance : toutes les boîtes mystère valent plus !");
        words.Add("strength_intro", "Force : vous tirerez plus vite l'or le plus lourd !");
        words.Add("gold_boost_intro", "Bonus d'or : l'or vaut 150 % de plus !");
        words.Add("rock_boost_intro", "Bonus de roche : la roche vaut le double !");
        words.Add("diamond_boost_intro", "Bonus de diamant : le diamant vaut 150 % de plus !");
        words.Add("extra_time_intro", "Temps bonus : 15 secondes de plus pour extraire de l'or !");
        // The leading "(*)" marks this as a footnote, as with the login note further down.
        words.Add("buy_any_to_remove_ads", "(*) Tout achat de rubis SUPPRIME LES PUBLICITÉS !");
        words.Add("welcome_to_our_free_place", "Bienvenue dans notre ESPACE GRATUIT !");
        words.Add("watch_video", "Voir la vidéo");
        words.Add("5_rubies", "5 rubis");
        words.Add("try_again", "Réessayer");
        words.Add("paused", "PAUSE");
        words.Add("your_score", "Votre score");
        words.Add("game_over", "PARTIE TERMINÉE !");
        words.Add("goal", "OBJECTIF");
        words.Add("level", "NIVEAU");
        words.Add("you_won", "VOUS AVEZ GAGNÉ !");
        words.Add("thank_you", "Merci !");
        words.Add("best_score", "Meilleur score");
        // "\n" splits the text over two lines, so the label needs room for both.
        words.Add("gift_intro_text", "Vous avez un cadeau de 30 rubis GRATUITS. \nNotez notre jeu pour le recevoir.");
        words.Add("add_30_rubies", "+30 rubis");
        // The trailing space after "rubis" is part of the stored text.
        words.Add("thank_you_for_rubies", "Merci beaucoup ! \nVous avez gagné 30 rubis ");
        words.Add("classic", "CLASSIQUE");
        words.Add("challenge", "DÉFI");
        words.Add("adventure", "AVENTURE");
        // {0} and {1} are composite format placeholders that hold the coin count and the seconds.
        // A translation may move them but must keep both indexes, or the numbers will not appear.
        words.Add("collect_x_coins", "Récoltez {0} pièces en {1} secondes");
        words.Add("you_got_x_coins", "Vous avez obtenu {0} pièces en {1} secondes");
        words.Add("you_need_x_coins", "Il vous faut encore {0} pièces pour passer le niveau");
        words.Add("level_cleared", "NIVEAU RÉUSSI !");
        words.Add("level_fail", "ÉCHEC !");
        words.Add("daily_gift", "Cadeau du jour");
        words.Add("daily_rewards", "RÉCOMPENSES DU JOUR");
        words.Add("claim_reward", "Récupérer");
        // {0} stands for the day number, so day 3 shows as "Jour 3".
        words.Add("day_num", "Jour {0}");
        words.Add("you_got_x_coins_rewards", "Vous avez obtenu {0} rubis");
        words.Add("close", "Fermer");
        // {0} is a placeholder, and the wording around it must still read well once a value is put
        // in.
        words.Add("return_in_x_to_claim", "Revenez dans {0} pour récupérer vos récompenses");
        words.Add("sending_information", "Envoi des informations...");
        words.Add("password_must_5", "Le mot de passe doit dépasser 5 caractères");
        words.Add("username_must_5", "Le nom d'utilisateur doit dépasser 5 caractères");
        words.Add("invalid_email_address", "Adresse e-mail invalide !");
        words.Add("account", "COMPTE");
        words.Add("login", "CONNEXION");
        words.Add("register", "INSCRIPTION");
        // The trailing space keeps the account name that follows from running into the colon.
        words.Add("account_prefix", "Compte : ");
        words.Add("login_is_require_to", "(*) La connexion ou l'inscription est nécessaire pour restaurer vos achats et votre compte");
        words.Add("network_error_please_check", "Erreur réseau ! Vérifiez votre connexion internet !");
        // This key is looked up exactly as spelled here, so renaming it would also need every
        // place that asks for it to change.
        words.Add("netowrk_not_found", "Réseau introuvable !");
        // This is the last pair in the table; a new text needs a new key that no other entry
        // already uses.
        words.Add("auto_matching", "Recherche d'adversaire...");
    }
}
