-- Rate book 01 (DeData.xml DeList DekId="01"): the tables and columns the models query, with a few rows.
CREATE TABLE jd_cailiaok (rcjid INTEGER PRIMARY KEY, clbh TEXT, clmc TEXT, jldw TEXT, ysjg DECIMAL, RcjLb INTEGER,
  cllbh TEXT, Hsdj DECIMAL, Sjfl DECIMAL, Csdj DECIMAL, Hsdj2 DECIMAL, Sjfl2 DECIMAL, Csdj2 DECIMAL,
  Hsdj3 DECIMAL, Sjfl3 DECIMAL, Csdj3 DECIMAL, id INTEGER, RcjLbMx INTEGER);
INSERT INTO jd_cailiaok VALUES (1, '00010101', '一类工', '工日', 85, 1, '01', 85, 0, 85, 85, 0, 85, 85, 0, 85, 1, 0);
INSERT INTO jd_cailiaok VALUES (2, '04010611', '水泥 32.5级', 'kg', 0.31, 2, '04', 0.36, 0.13, 0.31, 0.36, 0.13, 0.31, 0.36, 0.13, 0.31, 2, 0);
INSERT INTO jd_cailiaok VALUES (3, '04030107', '中砂', 't', 69.37, 2, '04', 71.45, 0.03, 69.37, 71.45, 0.03, 69.37, 71.45, 0.03, 69.37, 3, 0);
CREATE TABLE jd_peibi (rcjid INTEGER PRIMARY KEY, pbbh TEXT, pbmc TEXT, Dw TEXT, pbdj DECIMAL, pblbh TEXT,
  Hsdj DECIMAL, Sjfl DECIMAL, Csdj DECIMAL, Hsdj2 DECIMAL, Sjfl2 DECIMAL, Csdj2 DECIMAL,
  Hsdj3 DECIMAL, Sjfl3 DECIMAL, Csdj3 DECIMAL, id INTEGER, bh TEXT, pbgg TEXT);
INSERT INTO jd_peibi VALUES (101, '80010104', '水泥砂浆 1:3', 'm3', 239.65, '80', 239.65, 0, 239.65, 239.65, 0, 239.65, 239.65, 0, 239.65, 1, '', '');
CREATE TABLE jd_peibif (id INTEGER PRIMARY KEY, pbbh TEXT, rcjid INTEGER, Sl DECIMAL);
INSERT INTO jd_peibif VALUES (1, '80010104', 2, 408);
INSERT INTO jd_peibif VALUES (2, '80010104', 3, 1.631);
CREATE TABLE JD_JiXieF (id INTEGER PRIMARY KEY, jxbh TEXT, rcjid INTEGER, Sl DECIMAL, RcjLbMx INTEGER);
CREATE TABLE jd_jixiek (rcjid INTEGER PRIMARY KEY, jxbh TEXT, jxmc TEXT, Dw TEXT, tbdj DECIMAL, jxlbh TEXT,
  Hsdj DECIMAL, Sjfl DECIMAL, Csdj DECIMAL, Hsdj2 DECIMAL, Sjfl2 DECIMAL, Csdj2 DECIMAL,
  Hsdj3 DECIMAL, Sjfl3 DECIMAL, Csdj3 DECIMAL, id INTEGER);
INSERT INTO jd_jixiek VALUES (201, '99050503', '灰浆拌和机 200L', '台班', 122.64, '99', 122.64, 0, 122.64, 122.64, 0, 122.64, 122.64, 0, 122.64, 1);
CREATE TABLE jd_danweigj (id INTEGER PRIMARY KEY, deid INTEGER, Debh TEXT, Gclmc TEXT, Gclsjdj DECIMAL, GCLJJ DECIMAL,
  Dw TEXT, ysdelbh TEXT, BzBh TEXT, IsChaoGao BOOLEAN, ZMLX INTEGER, Glde TEXT, Zhxs INTEGER, work TEXT, Thmc TEXT, mcxz TEXT);
INSERT INTO jd_danweigj VALUES (1, 1, '1-1', '人工挖一般土方 一类土', 3.45, 3.45, 'm3', '01', '', 0, 0, '', 1, '挖土、装土、修理底边', '', '');
INSERT INTO jd_danweigj VALUES (2, 2, '4-1', '直形砖基础 M5水泥砂浆', 406.25, 406.25, 'm3', '04', '', 0, 0, '', 1, '调运砂浆、铺砂浆、运砖、砌砖', '', '');
CREATE TABLE jd_dingeshu (id INTEGER PRIMARY KEY, Sjxh REAL, Zjh TEXT, Zjbt TEXT, debh TEXT, Fbcch INTEGER);
INSERT INTO jd_dingeshu VALUES (1, 1, '01', '土、石方工程', '', 1);
INSERT INTO jd_dingeshu VALUES (2, 2, '01', '人工挖一般土方 一类土', '1-1', 2);
INSERT INTO jd_dingeshu VALUES (3, 3, '04', '砌筑工程', '', 1);
INSERT INTO jd_dingeshu VALUES (4, 4, '04', '直形砖基础 M5水泥砂浆', '4-1', 2);
CREATE TABLE jd_gujiacl (id INTEGER PRIMARY KEY, debh TEXT, rcjid INTEGER, sl DECIMAL, RcjLbMx INTEGER,
  chaifenstyle INTEGER, IsChaiFen BOOLEAN);
INSERT INTO jd_gujiacl VALUES (3, '4-1', 101, 0.242, 0, 1, 0);
CREATE TABLE jd_gujiarg (id INTEGER PRIMARY KEY, debh TEXT, rcjid INTEGER, rgr DECIMAL, IsChaiFen BOOLEAN);
INSERT INTO jd_gujiarg VALUES (1, '1-1', 1, 0.046, 0);
INSERT INTO jd_gujiarg VALUES (2, '4-1', 1, 1.2, 0);
CREATE TABLE jd_gujiajx (id INTEGER PRIMARY KEY, debh TEXT, rcjid INTEGER, sl DECIMAL, IsChaiFen BOOLEAN);
INSERT INTO jd_gujiajx VALUES (1, '4-1', 201, 0.048, 0);
CREATE TABLE jd_qingdangl (id INTEGER PRIMARY KEY, qdbh TEXT, Debh TEXT, Gclmc TEXT, Dw TEXT, gcljj DECIMAL, work TEXT, xh INTEGER);
INSERT INTO jd_qingdangl VALUES (1, '010101002', '1-1', '人工挖一般土方 一类土', 'm3', 3.45, '挖土', 1);
CREATE TABLE jd_mobangjb (id INTEGER PRIMARY KEY, Sjxh REAL, Debh TEXT, Demc TEXT, Dw TEXT, dj DECIMAL, sl DECIMAL,
  Debh_hnt TEXT, mbgjlx INTEGER, Bz TEXT, IsSys BOOLEAN, IsChoose BOOLEAN);
INSERT INTO jd_mobangjb VALUES (1, 1, '1-1', '人工挖一般土方 一类土', 'm3', 3.45, 1, '4-1', 4, '', 1, 0);
CREATE TABLE JD_DaXingJX (id INTEGER PRIMARY KEY, Jxbh TEXT, DyJx TEXT, Jxmc TEXT, Dw TEXT, Tbdj DECIMAL);
INSERT INTO JD_DaXingJX VALUES (1, '99050503', '99050503', '场外运输及安拆费', '台次', 122.64);
CREATE TABLE JD_DiaoHuanCLK (id INTEGER PRIMARY KEY, clbh TEXT, clmc TEXT, dw TEXT, dj DECIMAL);
CREATE TABLE ZaoJia_De_CLMCDYB (id INTEGER PRIMARY KEY, bm TEXT, mc TEXT, dw TEXT, dj DECIMAL);
CREATE TABLE DeData_RcjMx (jxmx_id INTEGER PRIMARY KEY, rcjmx_bh TEXT, rcjmx_mc TEXT, rcjmx_unit TEXT, rcjmx_pric DECIMAL,
  jxmx_comax DECIMAL, jxmx_plqd DECIMAL, jxmx_plrg DECIMAL, rcjmx_comax2 DECIMAL, jxmx_plqd2 DECIMAL, jxmx_plrg2 DECIMAL, jxmx_cbf DECIMAL);
CREATE TABLE DeData_JxMx (jxmx_id INTEGER PRIMARY KEY, jxmx_bh TEXT, jxmx_mc TEXT, jxmx_unit TEXT, jxmx_pric DECIMAL,
  jxmx_comax DECIMAL, jxmx_plqd DECIMAL, jxmx_plrg DECIMAL, jxmx_comax2 DECIMAL, jxmx_plqd2 DECIMAL, jxmx_plrg2 DECIMAL, jxmx_cbf DECIMAL);
