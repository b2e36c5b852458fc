/*
 * Integer IDs for the footer menu tabs, numbered 1 through 6.
 */
using UnityEngine;

public static class InfoFooterMenuType
{
    public const int Home = 1;
    public const int Unit = 2;
    public const int Comp = 3;
    public const int Shop = 4;
    public const int Gacha = 5;
    public const int Other = 6;
}
