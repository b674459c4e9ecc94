/*
 * Holds one account's username, password, ID, email and IP address as public fields.
 */
namespace jalbenex.database {

  public sealed class AccountInformation {
    public string _username, _password;
    public int _account_id;
    public string _email, _ip_address;
  }

}
