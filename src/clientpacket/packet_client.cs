/*
 * Describes the packets that ClientConnection reads from a client, each as a class over the Packet
 * base. A static table per class maps byte offsets to .NET type names, and typed properties read
 * and write those offsets through decode and encode. Offset 0 is never mapped, because it holds
 * the leading byte that ClientConnection peeks to pick the class, so fields start at offset 1. In
 * most classes the number passed to the base constructor equals one plus the field widths, as in
 * Move's 1 + 4 × 2 = 9. Handling code reaches the concrete class through accept and a
 * PacketVisitor.
 */
using System;
using System.Collections;
using jalbenex.packet;

namespace jalbenex.clientpacket {

  public class Equip: Packet {
    /// <summary>
    /// Returns the class-wide static table rather than per-instance state, so every Equip shares
    /// one layout. Each class below repeats this with its own table.
    /// </summary>
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    /// <summary>
    /// Each class repeats this body because `this` has the concrete type here, so C# overload
    /// resolution picks the visitor's visit overload for Equip. The same line placed in Packet
    /// would resolve against the base type instead.
    /// </summary>
    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    /// <summary>
    /// A fixed per-class number, separate from the 6 passed to the base constructor.
    /// ClientConnection compares this value, not the class, when it leaves TimeReporting out of its
    /// log.
    /// </summary>
    public sealed override int id {
      get {
	return (8);
      }
    }

    /// <summary>
    /// 6 = 1 leading byte + 4 for the UInt32 at offset 1 + 1 for the Byte at offset 5.
    /// </summary>
    public Equip(): base(6) {
    }

    /// <summary>
    /// Registers each field as offset to type name. Because the table is static, running init again
    /// rewrites the same two keys with the same values, and every instance sees the result.
    /// </summary>
    public sealed  override void init() {
      _data_prototype[1] = "System.UInt32"; // Item ID
      _data_prototype[5] = "System.Byte"; // Place
    }

    public uint item_id {
      get {
	// The cast here and the type name stored for offset 1 in init must be changed together, and
	// every accessor below keeps the same pairing.
	return ((uint)decode(1));
      }
      set {
	encode(1, value);
      }
    }
    public byte place {
      get {
	return ((byte)decode(5));
      }
      set {
	encode(5, value);
      }
    }

    /// <summary>
    /// Starts empty and describes no fields until init runs.
    /// </summary>
    private static Hashtable _data_prototype = new Hashtable();
  }

  /// <summary>
  /// Carries no fields: the 1 passed to the base covers only the leading byte, and init leaves the
  /// table empty, so the packet is told apart only by its id, 36.
  /// </summary>
  public class GameLoaded: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (36);
      }
    }

    public GameLoaded(): base(1) {
    }

    public sealed  override void init() {
    }
    
    private static Hashtable _data_prototype = new Hashtable();
  }

  public class Hello: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (1);
      }
    }

    /// <summary>
    /// 5 = 1 leading byte + 4 for the UInt32 version at offset 1.
    /// </summary>
    public Hello(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.UInt32"; // Version
    }

    public uint version {
      get {
	return ((uint)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class MapLoaded: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (46);
      }
    }

    /// <summary>
    /// 2 = 1 leading byte + 1 for the Byte flag at offset 1. SwitchRunning has this same layout
    /// under id 44.
    /// </summary>
    public MapLoaded(): base(2) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Byte"; // Flag
    }

    public byte flag {
      get {
	return ((byte)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class Move: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (4);
      }
    }

    /// <summary>
    /// 9 = 1 + four Int16 fields of 2 bytes each, which is why the offsets step by 2: 1, 3, 5, 7.
    /// </summary>
    public Move(): base(9) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Int16"; // X
      _data_prototype[3] = "System.Int16"; // Y
      _data_prototype[5] = "System.Int16"; // Z
      _data_prototype[7] = "System.Int16"; // R
    }

    public short x {
      get {
	return ((short)decode(1));
      }
      set {
	encode(1, value);
      }
    }
    public short y {
      get {
	return ((short)decode(3));
      }
      set {
	encode(3, value);
      }
    }
    public short z {
      get {
	return ((short)decode(5));
      }
      set {
	encode(5, value);
      }
    }
    public short r {
      get {
	return ((short)decode(7));
      }
      set {
	encode(7, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class PickItem: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (6);
      }
    }

    /// <summary>
    /// Stores the item ID as a signed Int32, as SellItem, ThrowItem and UseItem do, while Equip,
    /// SaveItem and UnEquip use UInt32 for theirs. The 5 passed to the base covers 1 + 4 either
    /// way.
    /// </summary>
    public PickItem(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Int32"; // Item ID
    }

    public int item_id {
      get {
	return ((int)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class PlayerCharacterMenu: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (3);
      }
    }

    /// <summary>
    /// Same empty layout as GameLoaded, told apart only by id 3.
    /// </summary>
    public PlayerCharacterMenu(): base(1) {
    }

    public sealed  override void init() {
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class Restart: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (21);
      }
    }

    /// <summary>
    /// Same empty layout as GameLoaded, told apart only by id 21.
    /// </summary>
    public Restart(): base(1) {
    }

    public sealed  override void init() {
    }
    
    private static Hashtable _data_prototype = new Hashtable();
  }

  public class SaveItem: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (22);
      }
    }

    /// <summary>
    /// 7 = 1 + 4 for the UInt32 at offset 1 + 2 for the UInt16 at offset 5. Equip, by contrast,
    /// holds its place at offset 5 as a single Byte.
    /// </summary>
    public SaveItem(): base(7) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.UInt32"; // Item ID
      _data_prototype[5] = "System.UInt16"; // Place
    }

    public uint item_id {
      get {
	return ((uint)decode(1));
      }
      set {
	encode(1, value);
      }
    }
    public ushort place {
      get {
	return ((ushort)decode(5));
      }
      set {
	encode(5, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class Say: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (19);
      }
    }

    /// <summary>
    /// In the numeric packets this number is one plus the field widths. Here it is 91, one more
    /// than the 90 bytes that run from offset 1 up to it.
    /// </summary>
    public Say(): base(91) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.String"; // Text
    }

    public string text {
      get {
	return ((string)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class SelectCharacter: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (2);
      }
    }

    /// <summary>
    /// 3 = 1 + 2 for the UInt16 index at offset 1.
    /// </summary>
    public SelectCharacter(): base(3) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.UInt16"; // Index
    }

    public ushort index {
      get {
	return ((ushort)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class SellItem: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (13);
      }
    }

    public SellItem(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Int32"; // Item ID
    }

    public int item_id {
      get {
	return ((int)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class SwitchRunning: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (44);
      }
    }

    public SwitchRunning(): base(2) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Byte"; // Flag
    }

    public byte flag {
      get {
	return ((byte)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class Talk: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (16);
      }
    }

    public Talk(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Int32"; // Character ID
    }

    public int character_id {
      get {
	return ((int)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class TeamAction: Packet {
    /// <summary>
    /// Values 4, 7 and 8 are not defined. The operation property is a plain byte, so a caller
    /// writes (byte)Operation.o_leave, which is 6, and compares the byte it reads back against the
    /// cast enum.
    /// </summary>
    public enum Operation { o_invite = 1, o_cancel_invitation = 2, o_reply_to_invitation = 3,
      o_dismiss= 5, o_leave= 6, o_change_status= 9 };

    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (47);
      }
    }

    public TeamAction(): base(10) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Byte"; // Operation ..
      _data_prototype[2] = "System.Int32"; // either Character ID or Status ..
    }

    public byte operation {
      get {
	return ((byte)decode(1));
      }
      set {
	encode(1, value);
      }
    }
    /// <summary>
    /// character_id and status both decode and encode offset 2, so they are two names for the same
    /// four bytes. Setting status after character_id replaces it, and both getters then return the
    /// same number.
    /// </summary>
    public int character_id {
      get {
	return ((int)decode(2));
      }
      set {
	encode(2, value);
      }
    }
    public int status {
      get {
	return ((int)decode(2));
      }
      set {
	encode(2, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class ThrowItem: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (7);
      }
    }

    public ThrowItem(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Int32"; // Item ID
    }

    public int item_id {
      get {
	return ((int)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class TimeReporting: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    /// <summary>
    /// ClientConnection checks for id 30 to keep these packets out of its incoming-packet log.
    /// </summary>
    public sealed override int id {
      get {
	return (30);
      }
    }

    /// <summary>
    /// 9 = 1 + 4 + 4 for the two UInt32 fields at offsets 1 and 5.
    /// </summary>
    public TimeReporting(): base(9) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.UInt32"; // Time
      _data_prototype[5] = "System.UInt32"; // Region
    }

    /// <summary>
    /// Sealed while only forwarding to Packet.create, so neither this class nor any subclass
    /// changes what create does.
    /// </summary>
    public sealed override void create() {
      base.create();
    }

    public uint time {
      get {
	return ((uint)decode(1));
      }
      set {
	encode(1, value);
      }
    }
    public uint region {
      get {
	return ((uint)decode(5));
      }
      set {
	encode(5, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class UnEquip: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (9);
      }
    }

    /// <summary>
    /// Same layout as Hello: a UInt32 at offset 1 after the leading byte, 5 bytes in all.
    /// </summary>
    public UnEquip(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.UInt32"; // Item ID
    }

    public uint item_id {
      get {
	return ((uint)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class UseItem: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (10);
      }
    }

    public UseItem(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.Int32"; // Item ID
    }

    public int item_id {
      get {
	return ((int)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class UseSkill: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (37);
      }
    }

    /// <summary>
    /// 18 = 1 + 4 (offset 1) + 4 (offset 5) + 4 (offset 9) + 2 (offset 13) + 1 (offset 15) + 2
    /// (offset 16). Each offset is the previous one plus that field's width.
    /// </summary>
    public UseSkill(): base(18) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.UInt32"; // Skill ID
      _data_prototype[5] = "System.Int32"; // Character ID
      // The entries at 9, 13, 15 and 16 have no property in this class. They set the layout of
      // bytes 9 to 17 alongside the two named fields.
      _data_prototype[9] = "System.UInt32";
      _data_prototype[13] = "System.UInt16";
      _data_prototype[15] = "System.Byte";
      _data_prototype[16] = "System.UInt16";
    }

    public uint skill_id {
      get {
	return ((uint)decode(1));
      }
      set {
	encode(1, value);
      }
    }
    public int character_id {
      get {
	return ((int)decode(5));
      }
      set {
	encode(5, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

  public class Warp: Packet {
    public sealed override Hashtable data_prototype {
      get {
	return _data_prototype;
      }
    }

    public sealed override void accept(PacketVisitor v) {
      v.visit(this);
    }

    public sealed override int id {
      get {
	return (18);
      }
    }

    /// <summary>
    /// 5 = 1 + 4 for the UInt32 at offset 1.
    /// </summary>
    public Warp(): base(5) {
    }

    public sealed  override void init() {
      _data_prototype[1] = "System.UInt32"; // Warp ID
    }

    public uint warp_id {
      get {
	return ((uint)decode(1));
      }
      set {
	encode(1, value);
      }
    }

    private static Hashtable _data_prototype = new Hashtable();
  }

}
