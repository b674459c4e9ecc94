/*
 * Does for packets sent by the server what the client factory does for client packets: one shared
 * instance behind a private constructor, and an overridden list of fully qualified type names
 * under jalbenex.serverpacket. Each name has to match a declared class exactly, including
 * spellings such as ItemEquiping, because these strings are not checked at compile time. The
 * packet classes that follow, such as Chat1 to Chat6 and CharacterProfile, appear in this list.
 */
namespace jalbenex.packet
{
  public sealed class ServerPacketFactory : PacketFactory
  {
    /// <summary>
    /// Built once during static initialization; the private constructor keeps outside code from
    /// making another.
    /// </summary>
    private static ServerPacketFactory _instance = new ServerPacketFactory();
    private ServerPacketFactory() { }

    /// <summary>
    /// Read-only accessor, so every caller gets this same object.
    /// </summary>
    public static ServerPacketFactory instance { get { return _instance; } }

    protected sealed override string[] packet_type_names
    {
      get {
        // A fresh array is built on each read, so a caller that edits it changes only its own
        // copy. Chat1 through Chat6 are six separate names, one for each class.
        return new string[] {
          "jalbenex.serverpacket.News",
          "jalbenex.serverpacket.Authentication",
          "jalbenex.serverpacket.CharacterStatus",
          "jalbenex.serverpacket.SkillsAvailable",
          "jalbenex.serverpacket.SkillsLevel",
          "jalbenex.serverpacket.Health",
          "jalbenex.serverpacket.Mana",
          "jalbenex.serverpacket.Weight",
          "jalbenex.serverpacket.LoadGame",
          "jalbenex.serverpacket.LoadMap",
          "jalbenex.serverpacket.Experience",
          "jalbenex.serverpacket.MoneyInHand",
          "jalbenex.serverpacket.MoneyInBank",
          "jalbenex.serverpacket.CharacterEntry",
          "jalbenex.serverpacket.CharacterProfile",
          "jalbenex.serverpacket.CharacterFinalStatus",
          "jalbenex.serverpacket.UnionInfo",
          "jalbenex.serverpacket.PlayerCharacterEntry",
          "jalbenex.serverpacket.PlayerCharacterCount",
          "jalbenex.serverpacket.CharacterPosition",
          "jalbenex.serverpacket.CharacterExit",
          "jalbenex.serverpacket.StatusFlag",
          "jalbenex.serverpacket.Chat1",
          "jalbenex.serverpacket.Chat2",
          "jalbenex.serverpacket.Chat3",
          "jalbenex.serverpacket.Chat4",
          "jalbenex.serverpacket.Chat5",
          "jalbenex.serverpacket.Chat6",
          "jalbenex.serverpacket.ItemInfo",
          "jalbenex.serverpacket.OutfitChange",
          "jalbenex.serverpacket.ItemEquiping",
          "jalbenex.serverpacket.ItemUnequiping",
          "jalbenex.serverpacket.SkillAssigning",
          "jalbenex.serverpacket.StatusAssigning",
          "jalbenex.serverpacket.SkillUsing",
          "jalbenex.serverpacket.SkillState",
          "jalbenex.serverpacket.OpenDialog",
          "jalbenex.serverpacket.CharacterHealth",
          "jalbenex.serverpacket.Attacking",
          "jalbenex.serverpacket.CharacterDeath",
          "jalbenex.serverpacket.ItemEntry",
          "jalbenex.serverpacket.ItemExit",
          "jalbenex.serverpacket.ItemPicking",
          "jalbenex.serverpacket.ItemTrading",
          "jalbenex.serverpacket.ItemSelling",
          "jalbenex.serverpacket.ItemUsing",
          "jalbenex.serverpacket.ItemThrowing",
          "jalbenex.serverpacket.TeamInfo",
          "jalbenex.serverpacket.TeamMember",
        };
      }
    }
  }
}
