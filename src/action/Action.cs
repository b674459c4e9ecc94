/*
 * Abstract base for server actions; each subclass does all its work in execute.
 */
using System;

namespace jalbenex.action {
  public abstract class Action {
    public abstract void
    execute ();
  }
}
