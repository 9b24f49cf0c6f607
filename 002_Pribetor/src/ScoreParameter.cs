/*
 * Supplies the point values used for scoring, where only the base point varies: it is set once per
 * game from the avatar and lumi count, and the rest are fixed constants.
 */
using UnityEngine;

public class ScoreParameter
{
    private int basicPosint;

    public ScoreParameter()
    {
    }

    //ゲーム開始のとき呼ぶ
    public void InitializeParameter(int avatarId, int lumiCount)
    {
        // Lumi adds half a point each and the sum is truncated: 3 lumi add 1.5, so an avatar score
        // of 100 gives 101.
        basicPosint = (int)(AvatarManager.GetAvatarScore(avatarId) + GetLumiScoreFactor(lumiCount));

        if (SandBox.testBaseScore > 0)
        {
            //デバッグ用スコア指定があったら、決め打ち
            basicPosint = SandBox.testBaseScore;
        }
    }

    //ベースのスコア
    //アバターから得られる＋ルミによるもの
    public int GetBasicPoint()
    {
        return basicPosint;
    }

    //半分マスのポイント
    public int GetHalfSquarePoint()
    {
        return 20;
    }

    //スワイプ落下にマスない一つ当たりのポイント
    public int GetSwipeFallPoint()
    {
        return 1;
    }

    //クリアボーナス
    public int GetAllClearBonusPoint()
    {
        return 10000;
    }

    //単一クリアボーナス
    public int GetUniColorBounusPoint()
    {
        return 1000;
    }

    private float GetLumiScoreFactor(int lumiCount)
    {
        return lumiCount * 0.5f;
    }
}
