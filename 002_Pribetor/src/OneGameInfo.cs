/*
 * Singleton holding one game's counters: start and end times, cleared squares and fallen squares.
 * SetSquare raises the total, per-skin and per-sequence square counts together. Each scope has its
 * own reset so a new skin or sequence can start from zero. Inisialize does not touch
 * OneSequenceSquareNum, which only ResetOneSequenceSquare zeroes.
 */
using System;
using UnityEngine;

public class OneGameInfo : SingletonMonoBehaviour<OneGameInfo>
{
    public DateTime StartDateTime { get; private set; }

    public DateTime EndDateTime { get; private set; }

    public int TotalSquareNum { get; private set; }

    public int OneSkinSquareNum { get; private set; }

    public int OneSequenceSquareNum { get; private set; }

    public int FallSquareNum { get; private set; }

    void Awake()
    {
        Inisialize();
    }

    public void Inisialize()
    {
        StartDateTime = DateTime.Now;
        EndDateTime = DateTime.Now;
        OneSkinSquareNum = 0;
        TotalSquareNum = 0;
        FallSquareNum = 0;
    }

    public void GameEnd()
    {
        EndDateTime = DateTime.Now;
    }

    public void SetSquare(int square)
    {
        // All three counters grow by the same amount. SetSquare(4) adds 4 to each, even if their
        // current values differ.
        OneSequenceSquareNum += square;
        OneSkinSquareNum += square;
        TotalSquareNum += square;
    }

    public void ResetOneSkinSquare()
    {
        OneSkinSquareNum = 0;
    }

    public void ResetOneSequenceSquare()
    {
        OneSequenceSquareNum = 0;
    }

    public void IncrementFallSquareNum()
    {
        FallSquareNum += 1;
    }

    public void ResetFallSquareNum()
    {
        FallSquareNum = 0;
    }
}
