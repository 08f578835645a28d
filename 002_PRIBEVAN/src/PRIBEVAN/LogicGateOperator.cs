/*
 * Logic gate operators: And, Or and Not.
 */
using Model;
using UnityEngine;

namespace PRIBEVAN
{
    public enum LogicGateOperator
    {
        And,
        Or,
        Not
    }
}
