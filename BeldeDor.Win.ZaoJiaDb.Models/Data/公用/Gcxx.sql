-- Project information entries that the user keeps for reuse (GcxxData): code, name, value.
CREATE TABLE Gcxx (Bh TEXT, Mc TEXT, ShuZhi TEXT);
INSERT INTO Gcxx VALUES ('01', '建设单位', '');
