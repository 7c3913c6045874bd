/*
 * An empty class named Main that declares no members.
 */
using Proto.Cat;
using UnityEngine;

public class Main
{

}
