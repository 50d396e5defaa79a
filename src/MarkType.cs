/*
 * Declares MarkType: None, ResetWord and AdvanceWord, where None is 0 and so is the default value.
 */
using UnityEngine;

public enum MarkType { None, ResetWord, AdvanceWord}
