/*
 * Popup for buying extra grenades during play, at a fixed price of 5 of PersistentData.gold each.
 * Start wires the cancel and buy handlers, caches the Button2 and calls OnEnable again, so the
 * price and label are set once the cache exists. BuyItem spends gold, raises the stored grenade
 * count and saves. It then copies the new count into the shooting component's m_bombRemain, so
 * play sees the new count at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    // 手榴弾の追加購入UI

    public class AddBombUI : PopupUI
    {
        public Button btnBuy;   // 購入ボタン
        public Text txtCount;   // 現在の手榴弾所持数

        private Button2 sBtnBuy;

        // 準備処理
        void Start()
        {
            SetPopup();

            // ×ボタン or Androidの戻るボタン
            onCancel(() => {
                Audio1.PlayMenuSelected1();

                // 再生をポーズする
                GamePlayManager.PausePlay(false);   // 非表示にしない
            });

            // 買うボタン
            btnBuy.onClick.AddListener(() => {
                BuyItem();
            });

            // 購入ボタンのコンポーネントを取得しておく
            sBtnBuy = btnBuy.transform.GetComponent<Button2>();

            // OnEnable first runs before Start, while sBtnBuy is still null, so it is repeated
            // here to fill in the price and label.
            OnEnable();
        }

        // 有効になったタイミング
        void OnEnable()
        {
            // ゲームプレイ関連が生成されていない
            if (GamePlayManager.instance == null) return;
            // Without the shooting component there is no play state to show, so the popup is left
            // unchanged.
            if (GamePlayManager.instance.m_playerWeaponShooting == null) return;

            transform.root.SetAsLastSibling();  // 自分を最前面へ
            transform.SetAsLastSibling();

            // 購入ボタンが無効な場合がある
            if (sBtnBuy != null)
            {
                // ゲームプレイ関連が生成されていない
                if (GamePlayManager.instance == null) return;

                // 現在の手榴弾の所持数
                txtCount.text = string.Format("{0:#,##0}", PersistentData.ownedBombCount);

                // 手榴弾１個分のお金
                const int money = 5;

                // 必要なお金を表示
                sBtnBuy.SetCost1(money);

                // ラベル名を設定
                sBtnBuy.SetLable("button_grenade");
            }
        }

        // 購入ボタン押下
        void BuyItem()
        {
            // 手榴弾１個分のお金
            const int money = 5;

            // お金が足りない
            if (PersistentData.gold < money)
            {
                // Not enough gold: only the failure sound plays, and nothing is changed or saved.
                Audio1.PlayFailure1();
                return;
            }

            Audio1.PlayProgressGun1();

            // 所持金を減らす
            PersistentData.gold -= money;

            // 手榴弾を増やす
            PersistentData.ownedBombCount ++;

            // 保存
            PersistentData.SaveBasicData();

            // ＵＩを更新
            txtCount.text = string.Format("{0:#,##0}", PersistentData.ownedBombCount);

            // ゲームプレイ側を更新
            GamePlayManager.instance.m_playerWeaponShooting.m_bombRemain = PersistentData.ownedBombCount;

            // モバイル側にプレイデータ情報を送信
            ShowMobileUI.ShowPlayData();
        }
    }
}
