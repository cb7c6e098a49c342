/*
 * Supplies the English strings by overriding initLang of LangStore, which adds each key and its
 * display text to the inherited words collection. Other code looks text up by key, so keys must
 * match what it asks for exactly, while the values can be reworded freely. The constructor does
 * nothing, so words holds these entries only after initLang has run. This key set covers tutorial,
 * mission, inventory, village and shop text, and it is not the key set the other language classes
 * fill: keys such as start or close are never added here.
 */
using UnityEngine;

public class LangEn : LangStore
{
    /// <summary>
    /// Adds no entries; the strings below reach words only through initLang.
    /// </summary>
    public LangEn() {

    }

    /// <summary>
    /// Adds the entries one at a time in source order, and no key appears twice in this method.
    /// </summary>
    public override void initLang()
    {
        words.Add("loading", "Loading...");
        words.Add("accept", "Accept");
        words.Add("no", "No");
        words.Add("ready", "Ready!!!");
        words.Add("sell", "Sell");
        words.Add("buy", "Buy");
        words.Add("share", "Share now");
        words.Add("go", "Go!!!");
        words.Add("hold", "Hold");
        // The tutorial keys run from tutor_0 to tutor_6 with no gap, so a key built from a counter
        // between 0 and 6 finds an entry at every step. The part between dashes names the input
        // the player should use.
        words.Add("tutor_0", "I can't save the world alone, I need you by my side. -Press Button to attack!-");
        words.Add("tutor_1", "Good! it's an easy one.");
        words.Add("tutor_2", "We can dash through an enemy and deal damage on it. -Press Dragon Dash skill");
        words.Add("tutor_3", "The enemy still behind us. Swipe left to turn back and kill them");
        words.Add("tutor_4", "Swipe right to go on");
        words.Add("tutor_5", "My \"Wind Blade\" is ready!");
        words.Add("tutor_6", "Noting is impossible! All must die beneath my feet!");
        // The begin_ keys run from 0 to 4, rating_ from 0 to 2 and victory_ from 0 to 3. Escaped
        // quotes, as around Wind blade, put literal quote marks into the text.
        words.Add("begin_0", "The big one the great one.");
        words.Add("begin_1", "Focus! Focus! Focus!");
        words.Add("begin_2", "\"Wind blade\" can deal x2, x3 damage when the enemy on air");
        words.Add("begin_3", "When the light out, the \"Death\" will come...");
        words.Add("begin_4", "I think we can hunt down the \"Giant Spider\" today");
        words.Add("rating_0", "Do you enjoy the game's fighting style?");
        words.Add("rating_1", "Do you enjoy the combos in game?");
        words.Add("rating_2", "This game is too hard but you love it?");
        words.Add("victory_0", "I want farm more coin before we get back town.");
        words.Add("victory_1", "Money! Money! Money!");
        words.Add("victory_2", "We can go further to be rich.");
        words.Add("victory_3", "Dead? No it's not today.");

        words.Add("you_are_dead_on_mission", "You are dead on mission");
        words.Add("revive", "Revive");
        words.Add("task_completion", "Task completion:");
        words.Add("experience_gained", "Experience gained:");
        words.Add("total_gold_and_material_earn", "Total gold and material earn:");
        words.Add("looted", "Looted:");
        words.Add("lost_all_looted_items", "Lost all looted items!");
        words.Add("you_have_completed_the_mission", "You have completed the mission");
        // The <size=24> tag is Unity rich-text markup that a text component with rich text enabled
        // draws as smaller type. The leading spaces and the newline set where each part sits, so
        // trimming them moves the label.
        words.Add("back_town", "      Back town\n      <size=24>(Victory)</size>");
        // The trailing spaces on both lines pad this label the way the leading spaces pad
        // back_town.
        words.Add("keep_going", "Keep Going      \n<size=24>(Dead = lose)</size>       ");

        words.Add("inventory", "Inventory");
        words.Add("looted_bag", "Looted Bag");
        words.Add("surrender", "Surrender");
        words.Add("use", "Use");
        words.Add("take_all", "Take All");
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
        // Nests a color tag inside a size tag after a newline. Both tags must stay closed in
        // reverse order for Unity to read them as markup.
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
        // The 500 coins exist only in this text; nothing in this method ties the figure to an
        // amount that is granted.
        words.Add("share_fail", "We out of revive potion today, let's be the first one on tomorrow \n Your reward + 500 coins.");
        words.Add("unlucky_fellow", "Unlucky fellow!");
        words.Add("share_0", "The game's fighting style is very good!");
        words.Add("share_1", "How awesome the combos and skills!");
        words.Add("share_2", "Best survival combo fighting ever!");
        words.Add("share_3", "The Boss is very smart and I love it!");

        // The five pool tiers step up by 250 Hp: 500, 750, 1000, 1250 and 1500. Their suffixes run
        // from 1 to 5, not from 0 like the other numbered keys.
        words.Add("healing_pool_1", "Increase to 500 Hp");
        words.Add("healing_pool_2", "Increase to 750 Hp");
        words.Add("healing_pool_3", "Increase to 1000 Hp");
        words.Add("healing_pool_4", "Increase to 1250 Hp");
        words.Add("healing_pool_5", "Increase to 1500 Hp");
    }
}
