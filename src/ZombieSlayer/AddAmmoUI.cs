/*
 * Popup for buying ammunition for the weapon the player is holding during play. Start wires the
 * cancel and buy handlers, caches the Button2 on the buy button, then runs OnEnable itself.
 * OnEnable reads the equipped weapon into ow and wi and shows the ammo count and price. BuyItem
 * uses those cached ow and wi: it charges PersistentData.money, saves, adds ammo to the owned
 * weapon record and refreshes the count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    // 狩猟場でのアイテム購入UI

    public class AddAmmoUI : PopupUI
    {
        public Button btnAmmo;  // 弾薬購入ボタン
        public Text txtAmmo;    // 弾薬数

        private WeaponInfo wi;
        private OwnedWeapons.Item ow;
        private Button2 sBtnAmmo;

        // 准備処理
        void Start()
        {
            SetPopup();

            onCancel(() => {    // × or Androidの戻るボタン
                Audio1.PlayMenuSelected1();

                // 再生をポーズする
                GamePlayManager.PausePlay(false);   // UIは非表示にしない
            });

            // 買うボタン
            btnAmmo.onClick.AddListener(() => {
                BuyItem();
            });

            // 購入ボタンのコンポーネントを取得しておく
            sBtnAmmo = btnAmmo.transform.GetComponent<Button2>();

            // Unity runs OnEnable before Start on first activation, while sBtnAmmo is still null,
            // so the button part is skipped then; this call fills it in once the component is
            // cached.
            OnEnable();
        }

        // 有効になったタイミング
        void OnEnable()
        {
            // ゲームプレイ関連が生成されていない
            if (GamePlayManager.instance == null) return;
            if (GamePlayManager.instance.m_playerWeaponShooting == null) return;

            transform.root.SetAsLastSibling();  // 自分を最前面へ
            transform.SetAsLastSibling();

            // 購入ボタンが無効な場合がある
            if (sBtnAmmo != null)
            {
                // ゲームプレイ関連が生成されていない
                if (GamePlayManager.instance == null) return;

                // 現在構えている武器を取得
                ow = GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon;
                // wi comes from the same owned-weapon record, so ow and wi stay paired for
                // BuyItem.
                wi = ow.wInfo;

                // 弾薬の数
                txtAmmo.text = string.Format("{0:#,##0}", ow.ammo);

                // 弾薬１つ分のお金
                int money = wi.m_AmmoMoney * wi.clip;

                // 必要なお金を表示
                sBtnAmmo.SetCost1(money);

                // ラベル名を設定
                sBtnAmmo.SetLable("button_ammo");
            }
        }

        // 購入ボタン押下
        void BuyItem()
        {
            // ow is set only in OnEnable's button branch; until that has run, a press does
            // nothing.
            if (ow == null) return;

            // 弾薬１つ分のお金
            int money = wi.m_AmmoMoney * wi.clip;

            // お金が足りない
            if (PersistentData.money < money)
            {
                Audio1.PlayFailure1();
                return;
            }

            Audio1.PlayProgressGun1();

            // 所持金を減らす
            PersistentData.money -= money;

            // 保存
            PersistentData.SaveBasicData();

            // One purchase costs m_AmmoMoney × clip and adds three clips: with m_AmmoMoney 2 and
            // clip 30 it costs 60 and adds 90 rounds.
            ow.ammo += wi.clip * 3; // 買った分の弾薬を増やす
            ItemManager.ownedWeapons.Modify(ow);

            // ＵＩを更新
            txtAmmo.text = string.Format("{0:#,##0}", ow.ammo);

            // モバイル側にプレイデータ情報を送信
            ShowMobileUI.ShowPlayData();
        }
    }
}
