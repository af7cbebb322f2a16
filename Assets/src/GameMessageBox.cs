/*
 * Imports UnityEngine and declares an empty class with no members.
 */
using UnityEngine;

public class GameMessageBox {

}
