-- Bill-of-quantities library (2013 list standard): the items and their features.
CREATE TABLE jd_qingdanxm (id INTEGER PRIMARY KEY, xh INTEGER, qdbh TEXT, xmmc TEXT, dw TEXT, fbcch INTEGER, cs INTEGER,
  qdjsgz TEXT, fz TEXT);
INSERT INTO jd_qingdanxm VALUES (1, 1, '01', '房屋建筑与装饰工程', '', 1, 0, '', '');
INSERT INTO jd_qingdanxm VALUES (2, 2, '0101', '土石方工程', '', 2, 0, '', '');
INSERT INTO jd_qingdanxm VALUES (3, 3, '010101002', '挖一般土方', 'm3', 5, 0, '按设计图示尺寸以体积计算', '土壤类别、挖土深度');
INSERT INTO jd_qingdanxm VALUES (4, 4, '011701001', '综合脚手架', 'm2', 5, 1, '按建筑面积计算', '');
-- The features live in Qd, which the bill-feature dialog edits; jd_qingdanxmms, which the readers query, shows them.
CREATE TABLE Qd (ID INTEGER PRIMARY KEY, Qdbh TEXT, XmTz TEXT, XmtzMS TEXT, b1 TEXT);
INSERT INTO Qd VALUES (1, '010101002', '土壤类别', '一类土', '');
INSERT INTO Qd VALUES (2, '010101002', '挖土深度', '2m以内', '');
CREATE VIEW jd_qingdanxmms AS SELECT ID AS id, Qdbh AS qdbh, XmTz AS xmtz, XmtzMS AS xmms, b1 FROM Qd;
-- Each item's own features and work content, which a bill added from the library takes by its code.
CREATE TABLE JD_QingDanTz (Qdbm TEXT, Qdtz TEXT, IsShow BOOLEAN, IsHuan BOOLEAN);
INSERT INTO JD_QingDanTz VALUES ('010101002', '土壤类别', 1, 1);
INSERT INTO JD_QingDanTz VALUES ('010101002', '挖土深度', 1, 1);
CREATE TABLE JD_QingDanGznr (Qdbm TEXT, Gznr TEXT);
INSERT INTO JD_QingDanGznr VALUES ('010101002', '排地表水');
INSERT INTO JD_QingDanGznr VALUES ('010101002', '土方开挖');
INSERT INTO JD_QingDanGznr VALUES ('010101002', '运输');
