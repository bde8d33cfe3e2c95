// Stand-in for Autocompletion Input: the enums its word list uses (where a word goes, how the list scrolls).
public enum ListPosition { START, END }

public enum ScrollType { ContinuousHomogeneous, DiscreteItemTop, DiscreteItemBottom, DiscretePageTop, DiscretePageBottom }
