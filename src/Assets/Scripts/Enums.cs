/*
 * Enumerations for menu screens, languages, game and menu states, and PathType, which the player
 * resets to None.
 */
using UnityEngine;

[System.Serializable]
public enum TypeMenu {Main, Options, Languages, HiTable, Helper};
[System.Serializable]
public enum LangType {en, ru, de};
[System.Serializable]
public enum TypeStateGame {Stop, Wait, Game, GameOver, Pause};
[System.Serializable]
public enum TypeStateMenu {Menu,Options,Languages};
[System.Serializable]
public enum PathType {None, X, Y};
