/*
 * Base for database operations that take a DatabaseAccess through a write-only property and do
 * their work in execute.
 */
namespace jalbenex.database {

public abstract class DatabaseAction {
  protected DatabaseAccess _access;

  public DatabaseAccess database_access {
    set {
      _access= value;
    }
  }

  public abstract void execute(Database d);
}

}
